using UnityEngine;

public class BulletMovement : MonoBehaviour
{
    /// <summary>
    /// Displacement per physics step, subtracted from the position.
    /// </summary>
    public Vector3 speed;
    public bool givesPoints;

    private void Start()
    {
        if (givesPoints)
        {
            tag = "Points";
            GetComponent<SpriteRenderer>().color = GameObject.Find("_GameController").GetComponent<GameController>().pointsColor;
        }
    }

    private void FixedUpdate()
    {
        transform.position -= speed;
    }
}
