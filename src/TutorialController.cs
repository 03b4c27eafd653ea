/*
 * Runs the tutorial as one timed coroutine. It hides the four hint sprites, waits a second, then
 * fades the hints in one by one with one-second pauses, waiting on player movement at two points.
 * It then fades everything out, including the logo, loads the main scene and records that the
 * tutorial was played. The coroutine only ever resets timeMoved and never raises it, so its two
 * movement waits end only when timeMoved is increased from outside this class.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour
{
	public GameObject tut0;
	public GameObject tut1;
	public GameObject tut2;
	public GameObject tut3;
	public GameObject logo;
	/// <summary>
	/// The progress value that is checked against 3 and then against 2. The coroutine resets it to
	/// 0 before each wait.
	/// </summary>
	public float timeMoved = 0f;

    // Use this for initialization
    void Start()
    {
    	// A white tint leaves each sprite's own colours unchanged. Alpha 0 hides the sprites
    	// before the coroutine's first frame.
    	tut0.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
    	tut1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
    	tut2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
    	tut3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
    	StartCoroutine(StartTut());
    }

    private IEnumerator StartTut()
    {
    	float time = 0;
        float maxTime = 1f;

        // Waits one second of frame time before the first hint appears.
        float cd = 1f;
        while (cd > 0f) {
        	cd -= Time.deltaTime;
        	yield return null;
        }

        while(time < maxTime)
    	{
            time += Time.deltaTime;

            // The alpha follows time / maxTime, so it is 0.5 after half a second.
            tut0.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, time / maxTime);

            yield return null;
        }

        timeMoved = 0f;
        // Waits until timeMoved reaches 3; movement made before the reset above does not count.
        while (timeMoved < 3f) {
        	yield return null;
        }

        time = 0f;
        while(time < maxTime)
    	{
            time += Time.deltaTime;

            tut1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, time / maxTime);

            yield return null;
        }

        time = 0f;
    	// A one-second pause with no visual change between hints.
    	while(time < maxTime)
    	{
            time += Time.deltaTime;

            yield return null;
        }

        time = 0f;
    	while(time < maxTime)
    	{
            time += Time.deltaTime;

            tut2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, time / maxTime);

            yield return null;
        }

        time = 0f;
    	while(time < maxTime)
    	{
            time += Time.deltaTime;

            yield return null;
        }

        time = 0f;
        while(time < maxTime)
    	{
            time += Time.deltaTime;

            tut3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, time / maxTime);

            yield return null;
        }

        time = 0f;
        // Resetting here means movement made during the earlier fades does not count toward this
        // threshold of 2.
        timeMoved = 0f;
        while (timeMoved < 2f) {
        	yield return null;
        }

    	while(time < maxTime)
    	{
            time += Time.deltaTime;

            // All five sprites fade together from 1 to 0 over one second.
            tut0.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f - time / maxTime);
            tut1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f - time / maxTime);
            tut2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f - time / maxTime);
            tut3.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f - time / maxTime);
            logo.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f - time / maxTime);

            yield return null;
        }

        time = 0f;
        while(time < maxTime)
    	{
            time += Time.deltaTime;

            yield return null;
        }

        // LoadScene finishes on the next frame, so the PlayerPrefs write that follows still runs.
        SceneManager.LoadScene ("main");
        PlayerPrefs.SetInt ("PlayedTutorial", 1);
    }
}
