using UnityEngine;

public class PickUpMovement : MonoBehaviour
{
    /// <summary>
    /// Displacement per physics step, subtracted from the position.
    /// </summary>
    public Vector3 speed;

    private void FixedUpdate()
    {
        transform.position -= speed;
    }
}
