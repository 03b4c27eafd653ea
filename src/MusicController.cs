using UnityEngine;

/// <summary>
/// Plays the menu, game and ambient music and the hit and revive sounds at the volumes set in
/// Settings.
/// </summary>
public class MusicController : MonoBehaviour
{
    public AudioSource menuMusic;
    public AudioSource gameMusic;
    public AudioSource ambientMusic;
    public AudioSource hit;
    public AudioSource revive;
    /// <summary>
    /// Set by the Play zone, so the menu music fades as it fills.
    /// </summary>
    public float menuVolume = 1;
    private GameController gameController;
    private bool revived;

    private void Start()
    {
        gameController = GetComponent<GameController>();
        StartMenuMusic();
    }

    private void Update()
    {
        float music = PlayerPrefs.GetFloat("setMusicVal", 0.5f);
        menuMusic.volume = music * menuVolume;
        gameMusic.volume = music;
        ambientMusic.volume = music;
        hit.volume = PlayerPrefs.GetFloat("setSFXVal", 0.5f);
        // RevivePlayer sets extraLifeUsed on each revive.
        if (gameController.extraLifeUsed && !revived)
        {
            revive.Play();
        }
        revived = gameController.extraLifeUsed;
    }

    public void StartMenuMusic()
    {
        gameMusic.Stop();
        ambientMusic.Stop();
        menuMusic.Play();
    }

    public void StartGameMusic()
    {
        menuMusic.Stop();
        ambientMusic.Stop();
        gameMusic.Play();
    }

    public void StartAmbientMusic()
    {
        if (!ambientMusic.isPlaying)
        {
            gameMusic.Pause();
            ambientMusic.Play();
        }
    }

    public void PauseGameMusic()
    {
        gameMusic.Pause();
    }

    public void ResumeGameMusic()
    {
        ambientMusic.Stop();
        gameMusic.UnPause();
    }

    public void HitSound()
    {
        hit.Play();
    }
}
