/*
 * Makes a turret that shoots copies of the bullet prefab at the player every fireTime seconds. The
 * player can remove it by touching it. Start looks up the prefab, the player and the
 * GameController. Update runs the countdown, and the trigger handler reports the destruction and
 * deletes the turret with an explosion.
 */
using UnityEngine;

/// <summary>
/// Fires a bullet at the player every few seconds. Touching it destroys it.
/// </summary>
public class ThrowerControl : MonoBehaviour
{
    public float fireTime = 2;
    public float bulletSpeed = 4;
    private GameObject bullet;
    private Transform player;
    private GameController gameController;
    private float cooldown;

    private void Start()
    {
        bullet = Resources.Load("BulletLevel/Bullet") as GameObject;
        player = GameObject.Find("Player").transform;
        gameController = GameObject.Find("_GameController").GetComponent<GameController>();
        // The first shot waits a full fireTime after spawning.
        cooldown = fireTime;
    }

    private void Update()
    {
        cooldown -= Time.deltaTime;
        if (cooldown <= 0)
        {
            // Each shot aims at where the player is at the moment it fires, with no lead.
            Vector3 direction = (player.position - transform.position).normalized;
            bullet.transform.position = transform.position;
            // The value is negated because BulletMovement subtracts speed. The bullet covers
            // bulletSpeed units a second toward that aim point.
            bullet.GetComponent<BulletMovement>().speed = -direction * bulletSpeed * Time.fixedDeltaTime;
            bullet.GetComponent<BulletMovement>().givesPoints = false;
            Instantiate(bullet);
            cooldown = fireTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // The flag is set on GameController before deleting the turret, since the flag is all
            // that remains once the turret is gone.
            gameController.turretDestroyed = true;
            GetComponent<CommonDelete>().DeleteSelf();
        }
    }
}
