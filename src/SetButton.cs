/*
 * A slider the player sets by standing in its trigger. The player's horizontal offset from fill,
 * divided by the collider's width, becomes a 0–1 value saved under key. Update clamps it and
 * scales fill to match.
 */
using UnityEngine;

public class SetButton : MonoBehaviour
{
	public GameObject fill;
	public bool enabled = false;
	float width;
	Collider2D coll;
	public string key;
	public float value = 0.5f;

    // Use this for initialization
    void Start()
    {
    	coll = GetComponent<Collider2D> ();
    	width = coll.bounds.size.x;
    	value = PlayerPrefs.GetFloat (key, value);
    }

    // Update is called once per frame
    void Update()
    {
		if (value < 0f)
			value = 0f;
		else if (value > 1f)
			value = 1f;
    	fill.transform.localScale = new Vector3 (value, 1f, 1f);
    }
    
    public void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "Player" && enabled) {
			Vector3 playerPos = other.transform.position;
			// For example, a player 1.5 units right of fill with a width of 3 gives 0.5. Values
			// outside 0–1 are saved unclamped.
			value = (playerPos.x - fill.transform.position.x) / width;
            PlayerPrefs.SetFloat (key, value);
            PlayerPrefs.Save ();
		}
	}

    public void OnTriggerExit2D(Collider2D other)
    {
		if (other.tag == "Player" && enabled) {
            PlayerPrefs.SetFloat (key, value);
            PlayerPrefs.Save ();
		}
    }
}
