/*
 * Moves a bomb along a falling arc: FixedUpdate adds a fixed downward step to ySpd each physics
 * tick and moves the bomb by both speeds, while Update rotates it to face its direction of travel.
 */
using UnityEngine;

public class PlaneBombMovement : MonoBehaviour
{
    private float ySpd;
    public float xSpd;
    private float gravity = -0.006f;
    void Start()
    {
        xSpd *= Time.fixedDeltaTime;
        ySpd *= Time.fixedDeltaTime;
    }

    void Update()
    {
        if (xSpd < 0)
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 0, Mathf.Rad2Deg * Mathf.Atan(ySpd / xSpd) + 180);
        }
        else
        {
            gameObject.transform.localEulerAngles = new Vector3(0, 0, Mathf.Rad2Deg * Mathf.Atan(ySpd / xSpd));
        }
    }

    private void FixedUpdate()
    {
        ySpd += gravity;
        transform.position += new Vector3(xSpd, ySpd, 0);
    }
}
