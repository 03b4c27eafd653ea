/*
 * Fires rings of bullets from this object on a countdown. Each burst configures the bullet prefab
 * loaded in Start and copies it with Instantiate, so every copy starts with the values set just
 * before it. diff sets both how many bullets each ring has and how short the gap between bursts
 * is.
 */
using UnityEngine;

/// <summary>
/// Bursts a ring of bullets every few seconds; a higher diff fires more bullets, more often.
/// </summary>
public class BulletBombControl : MonoBehaviour
{
    public float diff;
    public float bulletSpeed = 3;
    private GameObject bullet;
    /// <summary>
    /// The first burst comes one second after spawning, and later gaps come from the formula at the
    /// end of Update.
    /// </summary>
    private float cooldown = 1;

    private void Start()
    {
        bullet = Resources.Load("BulletLevel/Bullet") as GameObject;
    }

    private void Update()
    {
        cooldown -= Time.deltaTime;
        if (cooldown <= 0)
        {
            // The cast to int drops any fraction, so a diff of 2.7 gives 8 bullets, 45 degrees
            // apart.
            int count = 6 + (int)diff;
            for (int i = 0; i < count; i++)
            {
                float angle = 2 * Mathf.PI * i / count;
                Vector3 direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle));
                // Each bullet starts half a unit out from the centre along its own direction.
                bullet.transform.position = transform.position + direction * 0.5f;
                // The value is negated because BulletMovement subtracts speed, so the bullets fly
                // outward at bulletSpeed units a second.
                bullet.GetComponent<BulletMovement>().speed = -direction * bulletSpeed * Time.fixedDeltaTime;
                bullet.GetComponent<BulletMovement>().givesPoints = false;
                Instantiate(bullet);
            }
            // For example, a diff of 5 gives 3 - 1 = 2 seconds, and any diff of 11 or more gives
            // the 0.8 floor.
            cooldown = Mathf.Max(0.8f, 3 - diff * 0.2f);
        }
    }
}
