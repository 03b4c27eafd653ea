/*
 * Steers a rocket toward the player's current position at a fixed speed. It keeps its heading as
 * an angle and turns that angle no faster than turnSpeed allows. Start aims the rocket straight at
 * the player and schedules its removal after lifeTime seconds.
 */
using UnityEngine;

/// <summary>
/// Homes on the player, turning at most turnSpeed radians a second, until lifeTime runs out.
/// </summary>
public class RocketMovement : MonoBehaviour
{
    public float turnSpeed;
    public float speed;
    public float lifeTime;
    private Transform player;
    /// <summary>
    /// The heading in radians, with 0 pointing along +x.
    /// </summary>
    private float angle;

    private void Start()
    {
        player = GameObject.Find("Player").transform;
        Vector3 toPlayer = player.position - transform.position;
        angle = Mathf.Atan2(toPlayer.y, toPlayer.x);
        Destroy(gameObject, lifeTime);
    }

    private void FixedUpdate()
    {
        Vector3 toPlayer = player.position - transform.position;
        // Repeat wraps the difference into the range from -PI to PI, so the rocket turns the short
        // way. With a heading of -170 degrees and a target at 170 degrees, the raw 340 degrees
        // becomes -20.
        float turn = Mathf.Repeat(Mathf.Atan2(toPlayer.y, toPlayer.x) - angle + Mathf.PI, 2 * Mathf.PI) - Mathf.PI;
        float maxTurn = turnSpeed * Time.fixedDeltaTime;
        angle += Mathf.Clamp(turn, -maxTurn, maxTurn);
        // The rocket always moves along its clamped heading, not straight at the player, which
        // lets a fast sidestep outturn it.
        transform.position += new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * speed * Time.fixedDeltaTime;
        // The sprite is rotated to match the heading, converted to degrees.
        transform.localEulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg);
    }
}
