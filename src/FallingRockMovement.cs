using UnityEngine;

/// <summary>
/// Thrown in from a side at speed (units a second), then falls under gravity.
/// </summary>
public class FallingRockMovement : MonoBehaviour
{
    public Vector3 speed;
    public float gravity = -9.8f;

    private void FixedUpdate()
    {
        speed.y += gravity * Time.fixedDeltaTime;
        transform.position += speed * Time.fixedDeltaTime;
    }
}
