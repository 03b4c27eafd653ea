/*
 * Controls which menu screens are visible by activating and deactivating whole arrays of scene
 * objects. Each public switch method hides one set and shows another. The SetButton sliders are
 * enabled only while Settings is shown, and showingBuyScreen records whether the buy screen
 * replaced the death screen. ResetUI returns every screen to the menu state.
 */
using UnityEngine;

/// <summary>
/// Switches between the screens. Each screen is a set of scene objects that are shown together.
/// </summary>
public class UIController : MonoBehaviour
{
    public GameObject[] menu;
    public GameObject[] settings;
    public GameObject[] about;
    public GameObject[] deathScreen;
    public GameObject[] buyScreen;
    public SetButton[] sliders;
    public GameObject purchSucc;
    /// <summary>
    /// True only between ShowBuyScreen and the next HideDeathScreen or ResetUI.
    /// </summary>
    public bool showingBuyScreen;

    private void Show(GameObject[] screen, bool show)
    {
        foreach (GameObject go in screen)
        {
            go.SetActive(show);
        }
    }

    /// <summary>
    /// Turns the slider components off and on without hiding them; hiding is done by the settings
    /// array, which holds the slider objects.
    /// </summary>
    private void EnableSliders(bool enable)
    {
        foreach (SetButton slider in sliders)
        {
            slider.enabled = enable;
        }
    }

    /// <summary>
    /// Hides only the menu. The caller shows whatever replaces it.
    /// </summary>
    public void FadeUI()
    {
        Show(menu, false);
    }

    public void SwitchToSettings()
    {
        FadeUI();
        Show(settings, true);
        EnableSliders(true);
    }

    public void SwitchToAbout()
    {
        FadeUI();
        Show(about, true);
    }

    /// <summary>
    /// Both settings and about are hidden whichever one was open, so one BackMenu handler serves
    /// both screens.
    /// </summary>
    public void BackMenu()
    {
        Show(settings, false);
        Show(about, false);
        EnableSliders(false);
        Show(menu, true);
    }

    public void ShowDeathScreen()
    {
        Show(deathScreen, true);
    }

    public void HideDeathScreen()
    {
        Show(deathScreen, false);
        Show(buyScreen, false);
        showingBuyScreen = false;
    }

    public void ShowBuyScreen()
    {
        // The buy screen replaces the death screen rather than being shown on top of it.
        Show(deathScreen, false);
        Show(buyScreen, true);
        showingBuyScreen = true;
    }

    public void ResetUI()
    {
        HideDeathScreen();
        Show(settings, false);
        Show(about, false);
        EnableSliders(false);
        purchSucc.SetActive(false);
        // The menu is shown before the Play lookup because GameObject.Find only finds active
        // objects. Doing the lookup earlier would fail while the menu is hidden.
        Show(menu, true);
        GameObject.Find("Play").GetComponent<PlayButton>().gameStarted = false;
    }
}
