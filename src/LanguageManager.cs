/*
 * Chooses Spanish or English artwork for the scene's text labels once, when the object wakes,
 * based on the device's system language. Each label is a SpriteRenderer paired with one Spanish
 * and one English Sprite. A scene named "Tutorial" updates only the four tutorial renderers, and
 * any other scene updates only the ten menu renderers. Every language other than Spanish gets the
 * English sprites.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LanguageManager : MonoBehaviour
{
	/// <summary>
	/// These ten renderers are touched only when the active scene is not named "Tutorial", so they
	/// only need to be assigned in menu scenes.
	/// </summary>
	[Header("Main")]
	public SpriteRenderer about;
	public SpriteRenderer settings;
	public SpriteRenderer setMusic;
	public SpriteRenderer setSFX;
	public SpriteRenderer setBallSpeed;
	public SpriteRenderer deathBox;
	public SpriteRenderer watchAd;
	public SpriteRenderer removeAds;
	public SpriteRenderer menuHelp;
	public SpriteRenderer purchSucc;

	[Header("Spanish")]
	public Sprite about_es;
	public Sprite settings_es;
	public Sprite setMusic_es;
	public Sprite setSFX_es;
	public Sprite setBallSpeed_es;
	public Sprite deathBox_es;
	public Sprite watchAd_es;
	public Sprite removeAds_es;
	public Sprite menuHelp_es;
	public Sprite purchSucc_es;

	[Header("English")]
	public Sprite about_en;
	public Sprite settings_en;
	public Sprite setMusic_en;
	public Sprite setSFX_en;
	public Sprite setBallSpeed_en;
	public Sprite deathBox_en;
	public Sprite watchAd_en;
	public Sprite removeAds_en;
	public Sprite menuHelp_en;
	public Sprite purchSucc_en;

	/// <summary>
	/// These four renderers are set only when the active scene is named exactly "Tutorial"; in that
	/// scene the menu renderers above are left alone.
	/// </summary>
	[Header("Tutorial")]
	public SpriteRenderer tut1;
	public SpriteRenderer tut2;
	public SpriteRenderer tut3;
	public SpriteRenderer tut4;

	[Header("Spanish")]
	public Sprite tut1_es;
	public Sprite tut2_es;
	public Sprite tut3_es;
	public Sprite tut4_es;

	[Header("English")]
	public Sprite tut1_en;
	public Sprite tut2_en;
	public Sprite tut3_en;
	public Sprite tut4_en;

    // Use this for initialization
    void Awake()
    {
		// Doing this in Awake puts the swapped sprites in place before the first frame is drawn.
		// Only SystemLanguage.Spanish selects Spanish, so Portuguese or Unknown, for example, end
		// up in English.
		if (Application.systemLanguage == SystemLanguage.Spanish) {
			SetEsp ();
		} else {
			SetEng ();
		}
    }

    void SetEng()
    {
    	// The scene name comparison is exact and case-sensitive. A tutorial scene saved under
    	// another name would take the else branch and write to the menu renderers instead.
    	if (SceneManager.GetActiveScene().name == "Tutorial") {
    		tut1.sprite = tut1_en;
    		tut2.sprite = tut2_en;
    		tut3.sprite = tut3_en;
    		tut4.sprite = tut4_en;
    	} else {
    		about.sprite = about_en;
	    	settings.sprite = settings_en;
	    	setMusic.sprite = setMusic_en;
	    	setSFX.sprite = setSFX_en;
	    	setBallSpeed.sprite = setBallSpeed_en;
	    	deathBox.sprite = deathBox_en;
	    	watchAd.sprite = watchAd_en;
	    	removeAds.sprite = removeAds_en;
	    	menuHelp.sprite = menuHelp_en;
			purchSucc.sprite = purchSucc_en;
    	}
    }

    void SetEsp()
    {
    	// This mirrors SetEng branch for branch, so a label added to one method has to be added to
    	// the other.
    	if (SceneManager.GetActiveScene().name == "Tutorial") {
    		tut1.sprite = tut1_es;
    		tut2.sprite = tut2_es;
    		tut3.sprite = tut3_es;
    		tut4.sprite = tut4_es;
    	} else {
    		about.sprite = about_es;
	    	settings.sprite = settings_es;
	    	setMusic.sprite = setMusic_es;
	    	setSFX.sprite = setSFX_es;
	    	setBallSpeed.sprite = setBallSpeed_es;
	    	deathBox.sprite = deathBox_es;
	    	watchAd.sprite = watchAd_es;
	    	removeAds.sprite = removeAds_es;
	    	menuHelp.sprite = menuHelp_es;
			purchSucc.sprite = purchSucc_es;
    	}
    }
}
