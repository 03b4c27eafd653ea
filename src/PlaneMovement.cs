/*
 * Flies a plane once across the top of the play area and drops bomb copies on a timer while it is
 * between the bounds. Start picks a random side, puts the plane just outside it and aims it at the
 * other side. Update moves the plane, drops bombs and removes the plane once it has left.
 */
using UnityEngine;

/// <summary>
/// Crosses the top of the screen from a random side, dropping bombs, and is deleted past the other side.
/// </summary>
public class PlaneMovement : MonoBehaviour
{
    public Vector3 upperBound;
    public float speed = 4;
    public float dropTime = 0.6f;
    public GameObject bomb;
    private float dropCooldown;

    private void Start()
    {
        // An int Random.Range excludes its upper bound, so the draw is 0 or 1 and side is -1 or 1
        // with equal odds.
        float side = Random.Range(0, 2) == 0 ? -1 : 1;
        transform.position = new Vector3(side * (upperBound.x + 1), upperBound.y - Random.Range(0.5f, 1.5f), 0);
        // Flipping the sign makes the plane head toward the centre. A plane placed on the left
        // (side -1) gets a positive speed.
        speed *= -side;
        dropCooldown = Random.Range(0.3f, 1f);
    }

    private void Update()
    {
        transform.position += new Vector3(speed * Time.deltaTime, 0);
        dropCooldown -= Time.deltaTime;
        // Bombs drop only while the plane is inside the bounds, so planes just entering or leaving
        // drop nothing.
        if (dropCooldown <= 0 && Mathf.Abs(transform.position.x) < upperBound.x)
        {
            bomb.transform.position = transform.position;
            // The bomb takes the plane's horizontal speed, so it keeps moving in the same
            // direction.
            bomb.GetComponent<PlaneBombMovement>().xSpd = speed;
            Instantiate(bomb);
            dropCooldown = dropTime;
        }
        // The x * speed > 0 test means the plane is moving away from the centre. With upperBound.x
        // = 3 and side 1, it starts at x = 4 with speed -4, so the product is negative and it is
        // not removed at once.
        if (Mathf.Abs(transform.position.x) > upperBound.x + 1 && transform.position.x * speed > 0)
        {
            Destroy(gameObject);
        }
    }
}
