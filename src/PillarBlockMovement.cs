/*
 * Sets its Rigidbody2D velocity to speed once, at Start.
 */
using UnityEngine;

public class PillarBlockMovement : MonoBehaviour
{
    public Vector3 speed;

    private void Start()
    {
        GetComponent<Rigidbody2D>().velocity = speed;
    }
    private void Update()
    {
    }
}
