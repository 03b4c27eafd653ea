/*
 * Moves the player ball toward the held touch at a speed set by the ball-speed setting. It also
 * turns trigger contacts into game effects through the scene's GameController. Start looks up both
 * controllers by name and keeps whichever exist. Update moves the ball and, in the tutorial, adds
 * to the time moved. OnTriggerEnter2D only acts when a game is running.
 */
using UnityEngine;

/// <summary>
/// Moves the ball toward the finger. In a game it takes hits and collects pickups and points; in
/// the tutorial it counts the time spent moving.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public float minSpeed = 4;
    public float maxSpeed = 14;
    private GameController gameController;
    private TutorialController tutorialController;

    private void Start()
    {
        GameObject gc = GameObject.Find("_GameController");
        if (gc != null)
        {
            gameController = gc.GetComponent<GameController>();
        }
        // Each controller is looked up separately, so in the main scene only the GameController is
        // found and in the tutorial only the TutorialController.
        GameObject tutorial = GameObject.Find("TutorialController");
        if (tutorial != null)
        {
            tutorialController = tutorial.GetComponent<TutorialController>();
        }
    }

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Keeping the ball's own z means only x and y change, whatever depth
            // ScreenToWorldPoint returns.
            target.z = transform.position.z;
            // The setting blends minSpeed and maxSpeed, so the default of 0.5 gives 4 + 10 * 0.5 =
            // 9 units a second.
            float speed = minSpeed + (maxSpeed - minSpeed) * PlayerPrefs.GetFloat("setBallSpeedVal", 0.5f);
            // MoveTowards stops at the target instead of overshooting it, so the ball stays still
            // under a held finger.
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (tutorialController != null)
            {
                tutorialController.timeMoved += Time.deltaTime;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Contacts are ignored outside a game and once HP is 0 or less, so nothing changes the
        // score or HP after death until the game starts again.
        if (gameController == null || !gameController.playingGame || gameController.playerHP <= 0)
        {
            return;
        }
        // Rockets carry their own tag but hurt the same way as hazards. The hazard itself is left
        // in place here.
        if (other.tag == "Hazard" || other.tag == "Rocket")
        {
            gameController.PlayerHit();
        }
        else if (other.tag == "Points")
        {
            // Each point object is worth 10 and is removed with an explosion, so it scores only
            // once.
            gameController.points += 10;
            other.GetComponent<CommonDelete>().DeleteSelf();
        }
        else if (other.tag == "PickUp")
        {
            gameController.playerHP++;
            // The LivesTaken counter in PlayerPrefs grows with every pickup collected.
            PlayerPrefs.SetInt("LivesTaken", PlayerPrefs.GetInt("LivesTaken") + 1);
            other.GetComponent<CommonDelete>().DeleteSelf();
        }
    }
}
