/*
 * Moves a vulture in two phases. While waitTime lasts, it circles the player at a fixed radius and
 * keeps the direction to the player up to date. After that it flies in a straight line along the
 * last direction. A vulture flagged givesPoints is turned into a point object when it starts.
 */
using UnityEngine;

/// <summary>
/// Circles the player for waitTime seconds, then dives in a straight line.
/// </summary>
public class VultureMovement : MonoBehaviour
{
    public float angularSpeed;
    /// <summary>
    /// The orbit angle in radians. Its starting value decides where on the circle the vulture
    /// appears.
    /// </summary>
    public float angle;
    public float radius;
    public float waitTime;
    public float speed;
    public bool givesPoints;
    private Transform player;
    private Vector3 direction;

    private void Start()
    {
        player = GameObject.Find("Player").transform;
        if (givesPoints)
        {
            tag = "Points";
            GetComponent<SpriteRenderer>().color = GameObject.Find("_GameController").GetComponent<GameController>().pointsColor;
        }
    }

    private void FixedUpdate()
    {
        if (waitTime > 0)
        {
            waitTime -= Time.fixedDeltaTime;
            angle += angularSpeed * Time.fixedDeltaTime;
            // The circle is centred on the player's current position, so the vulture follows the
            // player while it waits. For example, a radius of 2 and an angle of 0 place it 2 units
            // to the player's right.
            transform.position = player.position + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
            // The direction is refreshed on every circling step, so the dive heads for where the
            // player was on the last step before waitTime ran out.
            direction = (player.position - transform.position).normalized;
        }
        else
        {
            // Nothing in this class ends the dive, so the vulture keeps its course at speed units
            // a second.
            transform.position += direction * speed * Time.fixedDeltaTime;
        }
    }
}
