/*
 * A menu button that fires when the player hovers over it. While a collider tagged Player overlaps
 * the trigger, the alpha of uiSprite rises, and when it reaches 1 Update runs the action picked by
 * this GameObject's name. If the player leaves early, or after the action fires, the alpha drains
 * at three times the fill rate. Start finds the controller, ads, social and purchase objects by
 * name, and Update dispatches to them. The Play button also ties the menu music volume to its
 * fill.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour
{
	public bool restart;
	public bool gameStarted;
	public GameObject uiSprite;
	private SpriteRenderer uiRend;
	public Sprite rate;

	private GameObject gc;
	private GameObject adsManager;
	private GameObject socialManager;
	private GameObject purchaser;

	/// <summary>
	/// Alpha units per second. Filling from 0 to 1 takes about 1/1.3 ≈ 0.77 s, and draining takes a
	/// third of that, about 0.26 s.
	/// </summary>
	private float speed = 1.3f;
	public bool enabled = true;

    // Use this for initialization
    void Start()
    {
    	gameStarted = false;
    	uiRend = uiSprite.GetComponent<SpriteRenderer> ();
    	gc = GameObject.Find ("_GameController");
        adsManager = GameObject.Find("AdsManager");
        socialManager = GameObject.Find("SocialManager");
        purchaser = GameObject.Find("Purchaser");
    	// restart true means "draining", so the button stays idle until the player enters.
    	restart = true;
    }

    // Update is called once per frame
    void Update()
    {
    	if (enabled) {
    		// After the extra life is bought, the Ads button shows the rate sprite each frame, and
    		// its action below opens a store page instead of the buy screen.
    		if (name == "Ads" && PlayerPrefs.GetInt ("ExtraLifeBought") == 1) {
    			GetComponent<SpriteRenderer> ().sprite = rate;
    		}

	    	if (restart) {
	    		uiRend.color -= new Color (0, 0, 0, 3f * speed * Time.deltaTime);
	    	} else {
	    		uiRend.color += new Color (0, 0, 0, speed * Time.deltaTime);
	    	}

	    	// Alpha is clamped only at the bottom. The fill can overshoot 1, which still passes
	    	// the >= 1 check below.
	    	if (uiRend.color.a < 0) {
	    		uiRend.color = new Color (1, 1, 1, 0);
	    	}

	    	// After the action runs, restart turns the fill back to draining, so the action cannot
	    	// fire on the next frame. Entering the trigger is the only thing that clears restart,
	    	// so the player must leave and come back to fire it again.
	    	if (uiRend.color.a >= 1 && !gameStarted) {
	    		if (name == "Play") {
		    		gc.GetComponent<GameController>().StartGame ();
		    		gameStarted = true;
		    	} else if (name == "Settings") {
		    		gc.GetComponent<UIController>().SwitchToSettings ();
		    	} else if (name == "Ads") {
		    		if (PlayerPrefs.GetInt ("ExtraLifeBought") == 0) {
		    			gc.GetComponent<UIController>().FadeUI();	
		    			gc.GetComponent<UIController>().ShowBuyScreen ();
					} else if (Application.platform == RuntimePlatform.Android) {
						Application.OpenURL("http://play.google.com/store/apps/details?id=com.TalmetroStudio.Daji");
					} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
						Application.OpenURL("https://itunes.apple.com/br/app/id1440944091");
					}
		    	} else if (name == "BackMenu") {
		    		gc.GetComponent<UIController>().BackMenu ();
		    	} else if (name == "removeAds") {
                    gc.GetComponent<UIController>().ShowBuyScreen();
                } else if (name == "About") {
                    gc.GetComponent<UIController>().SwitchToAbout();
                } else if (name == "Achievements") {
                    socialManager.GetComponent<ServicesManager>().ShowAchievementsUI();
                } else if (name == "LeaderBoards") {
                    socialManager.GetComponent<ServicesManager>().ShowLeaderboardUI();
                } else if (name == "watchAd") {
		    		adsManager.GetComponent<AdsManager> ().ShowRewardedVideo();
		    	} else if (name == "Buy") {
		    		purchaser.GetComponent<Purchaser>().BuyExtraLife();
		    	} else if (name == "BuyBackMenu") {
		    		gc.GetComponent<GameController>().RestartToMenu ();
		    	} 
		    	restart = true;
		    }

		    if (name == "Play") {
		    	// The music fades as the Play fill rises: an alpha of 0.25 gives a menuVolume of
		    	// 0.75.
		    	gc.GetComponent<MusicController> ().menuVolume = 1 - uiRend.color.a;
	    	}

	    	// Once the game has started, any refill begun by re-entering is cancelled every frame,
	    	// so Play stays faded out.
	    	if (gameStarted) {
	    		restart = true;
	    	}
    	}
    }

    public void OnTriggerEnter2D (Collider2D collision) {
    	if (collision.tag == "Player" && enabled) {
    		restart = false;
    	}
    }

    public void OnTriggerExit2D (Collider2D collision) {
    	if (collision.tag == "Player") {
    		// If the player leaves after the action fired, nothing changes here, because Update
    		// has already set restart.
    		if (uiRend.color.a < 1 && enabled) {
    			restart = true;
    		}
    	}
    }
}
