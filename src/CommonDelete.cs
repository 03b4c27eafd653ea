using UnityEngine;

/// <summary>
/// On every spawned object: GameController tracks it so a new level or a restart clears it.
/// </summary>
public class CommonDelete : MonoBehaviour
{
    private GameController gameController;

    private void Start()
    {
        gameController = GameObject.Find("_GameController").GetComponent<GameController>();
        gameController.currentBulletObjects.Add(gameObject);
    }

    public void DeleteSelf()
    {
        GameObject explosion = Instantiate(gameController.explosionBall);
        explosion.transform.position = transform.position;
        Destroy(explosion, 0.5f);
        Destroy(gameObject);
    }
}
