/*
 * Runs a hazard-dodging game. Awake sets the frame rate and Play Games. Start caches scene
 * objects, loads spawnable prefabs from Resources and seeds PlayerPrefs on the first run. Each
 * frame, Update syncs the shields and pause UI; while a run is live, it either handles death
 * (menu, automatic revive or death screen) or calls PlayGame. PlayGame alternates a timed level
 * phase, in which the Level* methods spawn hazards, with a rest that clears them, then a setup
 * step that raises the level and picks the next challenge. Levels divisible by 5 mix two
 * challenges, and levels divisible by 15 mix three. RestartToMenu saves records, reports scores
 * and sends analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// dodge the bullets, collect the points
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Current level number. StartGame sets it to 1, each setup step in PlayGame adds one, and it
    /// is passed as the diff that scales spawn chances.
    /// </summary>
    public int level = 1;

    [Header("Player stats")]
    public GameObject player;

    /// <summary>
    /// Hit points, capped at 3 by UpdatePlayerLife. At 3 both shields show, at 2 only shield0, and
    /// at 1 or less none; 0 or less counts as death in Update.
    /// </summary>
    public int playerHP = 3;
    private SpriteRenderer shield0;
    private SpriteRenderer shield1;
    /// <summary>
    /// Kept as a float because it grows by Time.deltaTime each level frame; the score text and
    /// records truncate it to a whole number.
    /// </summary>
    public float points = 0;
    /// <summary>
    /// Set by RevivePlayer. Once it is true, the next death goes straight to RestartToMenu and the
    /// player is tinted with extraLifeUsedColor.
    /// </summary>
    public bool extraLifeUsed;
    private Color playerInitialColor;
    public Color extraLifeUsedColor;

    [Header ("Non-Player Game Variables")]
    public bool playingGame = false;
    /// <summary>
    /// PlayGame also maps 4, 5 and 6 to falling rocks, bullet bombs and planes, and the setup step
    /// re-rolls this value every level.
    /// </summary>
    public int currentChallenge = 1; //0-bulletdodge, 1-Vultures, 2-Pillars, 3-Throwers
    /// <summary>
    /// Counts down from maxLevelTime in scaled seconds. The level phase runs only while this is
    /// above 0 and restingTime is below 0.
    /// </summary>
    public float levelRemainingTime;
    public float maxLevelTime = 15;
    /// <summary>
    /// Counts down from maxRestingTime, and a negative value means the rest is over. Together with
    /// levelRemainingTime, it selects the phase in PlayGame.
    /// </summary>
    private float restingTime;
    public float maxRestingTime = 2;
    private int numOfLevels = 7;
    private Text levelText;
    private Text scoreText;
    private Text topScoresText;
    public Color progBarIniColor;
    public Color progBarLowColor;
    private Image progressBar;
    public bool gamePaused;
    /// <summary>
    /// ClearObjects calls CommonDelete.DeleteSelf on each entry, so every object added must carry
    /// that component; entries that are already destroyed are skipped.
    /// </summary>
    public List<GameObject> currentBulletObjects = new List<GameObject>(); // To delete on restart

    /// <summary>
    /// upperBound is the negation of the bottom-left view corner, which equals the top-right corner
    /// only when the view is centred on the origin.
    /// </summary>
    private Vector3 lowerBound;
    private Vector3 upperBound;

    public Color pointsColor;
    // mix
    private Vector3 levelsAtOnce;

    public GameObject explosionBall;

    private void Awake()
    {
        // The Level* spawn checks roll once per frame, so their chance per second depends on this
        // frame rate.
        Application.targetFrameRate = 60;

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        //Connect to existing user account only
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            //silently log on
            PlayGamesPlatform.Instance.Authenticate((bool success) =>
                               {
                                   Debug.Log("Connected on awake method");
                               }
                           );
        }

    }
    private void Start()
    {
        Camera.main.GetComponent<CameraMovement>().gameController = GetComponent<GameController>();

        player = GameObject.Find("Player");
        playerInitialColor = new Color(player.GetComponent<SpriteRenderer>().color.r, player.GetComponent<SpriteRenderer>().color.g, player.GetComponent<SpriteRenderer>().color.b, 1);
        shield0 = GameObject.Find("Shield0").GetComponent<SpriteRenderer>();
        shield1 = GameObject.Find("Shield1").GetComponent<SpriteRenderer>();
        levelText = GameObject.Find("Level").GetComponent<Text>();
        scoreText = GameObject.Find("Score").GetComponent<Text>();
        topScoresText = GameObject.Find("TopScore").GetComponent<Text>();
        progressBar = GameObject.Find("ProgressBar").GetComponent<Image>();
        levelText.text = string.Empty;
        scoreText.text = string.Empty;

        // Prefabs are loaded once and used as templates: the Level* methods write fields onto them
        // before Instantiate copies them, so a field that one spawn leaves unset keeps the
        // previous spawn's value.
        bullet = Resources.Load("BulletLevel/Bullet") as GameObject; // Resources/BulletLevel/Bullet.prefab
        rocket = Resources.Load("BulletLevel/Rocket") as GameObject;
        pickUp = Resources.Load("BulletLevel/PickUp") as GameObject;
        vulture = Resources.Load("VulturesLevel/Vulture") as GameObject;
        pillarBlock = Resources.Load("PillarsLevel/PillarBlock") as GameObject;
        thrower = Resources.Load("ThrowerLevel/Thrower") as GameObject;
        fallingRock = Resources.Load("FallingRocksLevel/FallingRock") as GameObject;
        bulletBomb = Resources.Load("BulletBombLevel/BulletBomb") as GameObject;
        plane = Resources.Load("PlanesLevel/Plane") as GameObject;

        lowerBound = Camera.main.ScreenToWorldPoint(new Vector3(0, 0));
        upperBound = -lowerBound;

        explosionBall = Resources.Load("_CommonDelete/Explosion ball") as GameObject;

        // The first-run check looks only at MaxScore and then writes all five keys together, so
        // the reads below rely on the keys being created as a set.
        if (!PlayerPrefs.HasKey("MaxScore"))
        {
            PlayerPrefs.SetFloat("MaxScore", 0);
            PlayerPrefs.SetInt("MaxLevel", 1);
            PlayerPrefs.SetInt("PlayedTutorial", 0);
            PlayerPrefs.SetInt("ExtraLifeBought", 0);
            PlayerPrefs.SetInt ("LivesTaken", 0);
            PlayerPrefs.Save();
        }
        livesTaken = PlayerPrefs.GetInt("LivesTaken");

        // LoadScene takes effect after this frame, so the rest of Start still runs before the
        // tutorial replaces the scene.
        if (PlayerPrefs.GetInt("PlayedTutorial") == 0)
        {
            SceneManager.LoadScene("Tutorial");
        }

        ToggleTopScores(true);
        GameObject.Find("Pause").GetComponent<Button>().interactable = true;

    }
    private void Update()
    {
        UpdatePlayerLife();

        if(gamePaused)
        {
            levelText.text = "Paused";
            GameObject.Find("BackInGame").GetComponent<Button>().interactable = true;
        }
        else
        {
            GameObject.Find("BackInGame").GetComponent<Button>().interactable = false;
        }

        if (playingGame && !gamePaused)
        {
            levelText.text = level.ToString();
            scoreText.text = ((int)points).ToString();

            // playingGame stays true after death, so this block repeats every frame until
            // RevivePlayer or RestartToMenu changes playerHP or playingGame.
            if (playerHP <= 0) // Player Has Died
            {
                if (extraLifeUsed)
                {
                    RestartToMenu();
                }
                else if (PlayerPrefs.GetInt("ExtraLifeBought") == 1)
                {
                    RevivePlayer();
                }
                else
                {
                    // Restores normal speed, which SlowDown lowers after each hit. The
                    // showingBuyScreen check keeps ShowDeathScreen from being called while the buy
                    // screen is open.
                    Time.timeScale = 1;
                    ClearObjects();
                    if (!GetComponent<UIController>().showingBuyScreen)
                    {
                        GetComponent<UIController>().ShowDeathScreen();
                    }
                    GetComponent<MusicController>().StartAmbientMusic();
                }
            }
            else
            {
                PlayGame();
            }
        }
    }
    /// <summary>
    /// The two timers pick the phase: level while levelRemainingTime &gt; 0 and restingTime &lt; 0,
    /// rest while restingTime &gt;= 0, and setup otherwise. After StartGame, one rest frame makes
    /// restingTime negative and level 1 runs; each setup then sets a 2-second rest before the next
    /// level.
    /// </summary>
    private void PlayGame()
    {
        if (levelRemainingTime > 0 && restingTime < 0) // Level running
        {
            levelRemainingTime -= Time.deltaTime;
            // The bar empties with the level timer. With maxLevelTime 15, the fill drops to 0.33
            // at about 4.95 seconds left, where it switches to the low colour.
            progressBar.fillAmount = (levelRemainingTime / maxLevelTime);

            if (progressBar.fillAmount > 0.33f)
            {
                progressBar.color = progBarIniColor;
            }
            else
            {
                progressBar.color = progBarLowColor;
            }

            points += Time.deltaTime;

            if (level % 5 != 0)
            {
                if (currentChallenge == 0)
                {
                    LevelBulletDodge(level);
                }
                else if (currentChallenge == 1)
                {
                    LevelVultures(level);
                }
                else if (currentChallenge == 2)
                {
                    LevelPillars(level);
                }
                else if (currentChallenge == 3)
                {
                    LevelThrower(level);
                }
                else if (currentChallenge == 4)
                {
                    LevelFallingRocks(level);
                }
                else if (currentChallenge == 5)
                {
                    LevelBulletBomb(level);
                }
                else if (currentChallenge == 6)
                {
                    LevelPlanes(level);
                }
            }
            else
            {
                // Mixed levels lower the difficulty of each challenge: level 15 runs three at
                // 3.75, level 10 runs two at 5, and level 5 runs two at 2.5.
                if (level % 15 == 0)
                {
                    if (levelsAtOnce.x == 0 || levelsAtOnce.y == 0 || levelsAtOnce.z == 0)
                    {
                        LevelBulletDodge(level / 4f);
                    }
                    if (levelsAtOnce.x == 1 || levelsAtOnce.y == 1 || levelsAtOnce.z == 1)
                    {
                        LevelVultures(level / 4f);
                    }
                    if (levelsAtOnce.x == 2 || levelsAtOnce.y == 2 || levelsAtOnce.z == 2)
                    {
                        LevelPillars(level / 4f);
                    }
                    if (levelsAtOnce.x == 3 || levelsAtOnce.y == 3 || levelsAtOnce.z == 3)
                    {
                        LevelThrower(level / 4f);
                    }
                    if (levelsAtOnce.x == 4 || levelsAtOnce.y == 4 || levelsAtOnce.z == 4)
                    {
                        LevelFallingRocks(level / 4f);
                    }
                    if (levelsAtOnce.x == 5 || levelsAtOnce.y == 5 || levelsAtOnce.z == 5)
                    {
                        LevelBulletBomb(level / 4f);
                    }
                    if (levelsAtOnce.x == 6 || levelsAtOnce.y == 6 || levelsAtOnce.z == 6)
                    {
                        LevelPlanes(level / 4f);
                    }
                }
                else
                {
                    if (levelsAtOnce.x == 0 || levelsAtOnce.y == 0)
                    {
                        LevelBulletDodge(level / 2f);
                    }
                    if (levelsAtOnce.x == 1 || levelsAtOnce.y == 1)
                    {
                        LevelVultures(level / 2f);
                    }
                    if (levelsAtOnce.x == 2 || levelsAtOnce.y == 2)
                    {
                        LevelPillars(level / 2f);
                    }
                    if (levelsAtOnce.x == 3 || levelsAtOnce.y == 3)
                    {
                        LevelThrower(level / 2f);
                    }
                    if (levelsAtOnce.x == 4 || levelsAtOnce.y == 4)
                    {
                        LevelFallingRocks(level / 2f);
                    }
                    if (levelsAtOnce.x == 5 || levelsAtOnce.y == 5)
                    {
                        LevelBulletBomb(level / 2f);
                    }
                    if (levelsAtOnce.x == 6 || levelsAtOnce.y == 6)
                    {
                        LevelPlanes(level / 2f);
                    }
                }
            }

            // Only checked during the level phase, so the one-HP timer and the level achievements
            // advance only while a level is running.
            CheckAchievements();

        }
        else if (restingTime >= 0) // Resting until new level
        {
            restingTime -= Time.deltaTime;
            progressBar.color = progBarIniColor;
            // The bar refills during the rest: with maxRestingTime 2 and 0.5 seconds left, it
            // shows 1 - 0.25 = 0.75.
            progressBar.fillAmount = 1 - (restingTime / maxRestingTime);
            ClearObjects();
        }
        else // refresh values for new level
        {
            restingTime = maxRestingTime;
            levelRemainingTime = maxLevelTime;
            // Setup increments the level before scoring, so finishing level 3 makes level 4 and
            // adds 40 points.
            level++;
            points += 10*level;
            // May repeat the previous challenge. On levels divisible by 5, the spawn dispatch
            // ignores it in favour of levelsAtOnce.
            currentChallenge  = UnityEngine.Random.Range(0, numOfLevels);
            ClearObjects();
            if (level % 5 == 0) //Common Level
            {
                // levelsAtOnce is rerolled only here, and level 1 is never a multiple of 5, so it
                // is set before any mixed level reads it.
                levelsAtOnce = rollRandomLevels();
            }
            // Resets per-level spawner state: the first pillar wave appears at once, bombs may
            // spawn again, and the turret flag starts clear for the thrower achievement.
            pillarCooldown = 0;
            bombSpawned = false;
            turretDestroyed = false;
        }
    }
    /// <summary>
    /// Level 1 is never a mixed level, so the run can start without rolling levelsAtOnce; only the
    /// single challenge drawn below is needed.
    /// </summary>
    public void StartGame()
    {
        points = 0;
        level = 1;
        playerHP = 3;
        extraLifeUsed = false;
        GetComponent<UIController>().FadeUI();
        GetComponent<MusicController>().StartGameMusic();
        playingGame = true;
        levelRemainingTime = maxLevelTime;
        // A new game starts like the first: no rest left over, and the per-level pattern state reset.
        restingTime = 0;
        pillarCooldown = 0;
        bombSpawned = false;
        turretDestroyed = false;
        currentBulletObjects.Clear();
        currentChallenge = UnityEngine.Random.Range(0, numOfLevels);
        topScoresText.text = string.Empty;
    }

    /// <summary>
    /// Ends a run and resets state but leaves points and level untouched. The record checks and the
    /// analytics event below therefore still see the finished run until StartGame clears them.
    /// </summary>
    public void RestartToMenu()
    {
        playingGame = false;
        gamePaused = false;

        Time.timeScale = 1;
        playerHP = 3;
        extraLifeUsed = false;
        player.GetComponent<SpriteRenderer>().color = playerInitialColor;
        levelText.text = string.Empty;
        scoreText.text = string.Empty;
        ClearObjects();
        progressBar.fillAmount = 0;
        GetComponent<UIController>().ResetUI();
        GetComponent<MusicController>().StartMenuMusic();
        if (PlayerPrefs.GetFloat("MaxScore") < points)
        {
            PlayerPrefs.SetFloat("MaxScore", points);
            GetComponent<AchControl>().ReportScore("pointsBoard", (long)points);
        }

        if (PlayerPrefs.GetInt("MaxLevel") < level)
        {
            PlayerPrefs.SetInt("MaxLevel", level);
            GetComponent<AchControl>().ReportScore("levelBoard", level);
        }

        if (level == 1)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementMorirPrimerNivel");
        }

        ToggleTopScores(true);

        Analytics.CustomEvent("Player Death", new Dictionary<string, object>
        {
            {"Level", level },
            {"Points" , points}
        });
    }
    private void ClearObjects()
    {
        // Unity's == treats destroyed objects as null, so entries that are already removed are
        // skipped; the list is emptied afterwards.
        foreach (GameObject go in currentBulletObjects)
        {
            if (go != null)
                go.GetComponent<CommonDelete>().DeleteSelf();
        }
        currentBulletObjects.Clear();
    }
    /// <summary>
    /// Restores full HP. extraLifeUsed makes UpdatePlayerLife tint the player and makes the next
    /// death end the run, and the revive sound's volume follows the saved SFX setting.
    /// </summary>
    public void RevivePlayer()
    {
        ClearObjects();
        playerHP = 3;
        extraLifeUsed = true;
        GetComponent<UIController>().HideDeathScreen();
        GetComponent<MusicController>().ResumeGameMusic();
        GetComponent<MusicController>().revive.volume = PlayerPrefs.GetFloat("setSFXVal");
    }

    public void DestroyNearby()
    {
        // A circle of radius 2.5 around the player, swept 0.1 units downward, so it catches
        // colliders that overlap or sit just below that circle.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(player.transform.position, 2.5f, Vector2.down, 0.1f);
        foreach(RaycastHit2D hit in hits)
        {
            if (hit.collider != null)
            {
                // Only hazards, rockets and point pickups are removed, each through its
                // CommonDelete component, which objects with those tags must have.
                if (hit.collider.tag == "Hazard" || hit.collider.tag == "Rocket" || hit.collider.tag == "Points")
                {
                    hit.collider.GetComponent<CommonDelete>().DeleteSelf();
                }
            }
        }
    }
    public void PlayerHit()
    {
        playerHP--;
        Camera.main.GetComponent<CameraMovement>().Shake();
        StartCoroutine(SlowDown());
        GetComponent<MusicController>().HitSound();
        DestroyNearby();
    }
    /// <summary>
    /// Ramps Time.timeScale from 0.005 back to 1. Because time sums scaled Time.deltaTime, the ramp
    /// takes longer than 0.2 real seconds: at 60 fps the first step gives time ≈ 0.0167 and
    /// timeScale ≈ 0.088, and the next step adds only about 0.0015.
    /// </summary>
    IEnumerator SlowDown()
    {
        float maxTime = 0.2f;
        float time = 0;

        while (time <= maxTime)
        {
            if(!gamePaused)
            {
                time += Time.deltaTime;
                Time.timeScale = Mathf.Lerp(0.005f, 1.0f, time / maxTime);
            }
            yield return null;
        }
        Time.timeScale = 1;
    }
    private void UpdatePlayerLife()
    {
        if (extraLifeUsed)
        {
            player.GetComponent<SpriteRenderer>().color = extraLifeUsedColor;
        }
        if (playerHP >= 3)
        {
            playerHP = 3;
            shield0.enabled = true;
            shield1.enabled = true;
        }
        else if (playerHP == 2)
        {
            shield0.enabled = true;
            shield1.enabled = false;
        }
        else if (playerHP <= 1)
        {
            shield0.enabled = false;
            shield1.enabled = false;
        }
    }

    /// <summary>
    /// Rerolls y until it differs from x, then z until it differs from both; for example, (2, 2, 5)
    /// becomes (2, 4, 5). This needs at least three challenge types, or the z loop never ends.
    /// </summary>
    private Vector3 rollRandomLevels()
    {
        Vector3 result = new Vector3(UnityEngine.Random.Range(0, numOfLevels), UnityEngine.Random.Range(0, numOfLevels), UnityEngine.Random.Range(0, numOfLevels));
        while (result.x == result.y)
        {
            result.y = UnityEngine.Random.Range(0, numOfLevels);
        }
        while (result.z == result.x || result.z == result.y)
        {
            result.z = UnityEngine.Random.Range(0, numOfLevels);
        }
        return result;
    }

    /// <summary>
    /// A time scale of 0 makes Time.deltaTime 0, and Update also skips PlayGame while paused, so
    /// the level and rest timers stand still.
    /// </summary>
    public void PauseGame()
    {
        gamePaused = !gamePaused;
        if (gamePaused)
        {
            GetComponent<MusicController>().PauseGameMusic();
            Time.timeScale = 0f;
        }
        else
        {
            GetComponent<MusicController>().ResumeGameMusic();
            Time.timeScale = 1f;
        }
    }
    public void ToggleTopScores(bool show)
    {
        if (show)
        {
            // A Spanish system language gets Spanish labels and every other language gets English.
            // The saved float score is truncated for display.
            if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                topScoresText.text = "Top:\n Puntos: " + (int)PlayerPrefs.GetFloat("MaxScore") + " Nivel: " + PlayerPrefs.GetInt("MaxLevel");
            }
            else
            {
                topScoresText.text = "Top:\n Score: " + (int)PlayerPrefs.GetFloat("MaxScore") + " Level: " + PlayerPrefs.GetInt("MaxLevel");
            }
        }
        else
        {
            topScoresText.text = string.Empty;
        }
    }
    /// <summary>
    /// Runs every level frame, so unlock calls repeat each frame while a condition holds. The level
    /// checks use equality, so they fire only on exactly those levels.
    /// </summary>
    void CheckAchievements()
    {
        if (points >= 100)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogro100Puntos");
        }
        if (points >= 2000)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogro2000Puntos");
        }
        if (points >= 4000)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogro4000Puntos");
        }
        if (points >= 10000)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogro10000Puntos");
        }
        if (points >= 20000)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogro20000Puntos");
        }
        if (level == 5)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogroNivel5");
        }
        if (level == 10)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogroNivel10");
        }
        if (level == 15)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogroNivel15");
        }
        if (level == 30)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogroNivel30");
        }
        if (level == 50)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogroNivel50");
        }
        if (playerHP == 1)
        {
            // Accumulates scaled seconds spent at exactly 1 HP during level frames and restarts
            // from 0 whenever HP is anything else, so the 35, 50 and 150 second goals each need
            // one unbroken stretch.
            oneHPTime += Time.deltaTime;
            if (oneHPTime >= 35)
                GetComponent<AchControl>().UnlockAchievement("achievementLogro1Vida35");
            if (oneHPTime >= 50)
                GetComponent<AchControl>().UnlockAchievement("achievementLogro1Vida50");
            if (oneHPTime >= 150)
                GetComponent<AchControl>().UnlockAchievement("achievementLogro1Vida150");
        }
        else
        {
            oneHPTime = 0;
        }
        // Reread from PlayerPrefs every frame. The equality checks fire only while the saved count
        // is exactly 5, 10 or 25.
        livesTaken = PlayerPrefs.GetInt("LivesTaken");
        if (livesTaken == 5)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogroCoger5Vidas");
        }
        if (livesTaken == 10)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogroCoger10Vidas");
        }
        if (livesTaken == 25)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementLogroCoger25Vidas");
        }
        // PlayGame lowers levelRemainingTime before this call, so it reaches 0 or less only on a
        // level's last frame. This fires then on a thrower level if turretDestroyed is still
        // false.
        if (currentChallenge == 3 && levelRemainingTime <= 0 && turretDestroyed == false)
        {
            GetComponent<AchControl>().UnlockAchievement("achievementSuperarNivelBolasQueDisparanSinMatar");
        }
    }

    #region Levels
    private void LevelBulletDodge (float diff)
    {
        // Per-frame spawn chance of (3 + 2·diff)%. At level 4 that is 11 of 100 integer values,
        // about 6.6 spawns a second at 60 fps.
        if (UnityEngine.Random.Range(0, 100) < 3 + 2 * diff)
        {
            int index = UnityEngine.Random.Range(0, 4);
            Vector3 speed;
            Vector3 position;
            if (index == 0)
            {
                position = new Vector3(UnityEngine.Random.Range(lowerBound.x, upperBound.x), upperBound.y + 2);
                // Integer Range excludes its maximum, so the side drift is -1 or 0 and the main
                // component is 2 to 5, both multiplied by the spawn frame's Time.deltaTime.
                speed = new Vector3(UnityEngine.Random.Range(-1, 1)*Time.deltaTime, UnityEngine.Random.Range(2, 6)*Time.deltaTime);
            }
            else if (index == 1)
            {
                position = new Vector3(UnityEngine.Random.Range(lowerBound.x, upperBound.x), lowerBound.y - 2);
                speed = new Vector3(UnityEngine.Random.Range(-1, 1) * Time.deltaTime, -UnityEngine.Random.Range(2, 6) * Time.deltaTime);
            }
            else if (index == 2)
            {
                position = new Vector3(upperBound.x + 2, UnityEngine.Random.Range(lowerBound.y, upperBound.y));
                speed = new Vector3(UnityEngine.Random.Range(2, 6) * Time.deltaTime, UnityEngine.Random.Range(-1, 1) * Time.deltaTime);
            }
            else
            {
                position = new Vector3(lowerBound.x - 2, UnityEngine.Random.Range(lowerBound.y, upperBound.y));
                speed = new Vector3(-UnityEngine.Random.Range(2, 6) * Time.deltaTime, UnityEngine.Random.Range(-1, 1) * Time.deltaTime);
            }
            // About 10% become pickups. Of the rest, a second roll makes about 10% rockets,
            // roughly 9% overall, and the remaining ~81% are bullets.
            if (UnityEngine.Random.Range(0, 100) < 10) // Create  random PickUp instance
            {
                pickUp.transform.position = position;
                pickUp.GetComponent<PickUpMovement>().speed = speed;
                Instantiate(pickUp);
            }
            else if (UnityEngine.Random.Range(0, 100) < 10) // Create  random Rocket instance
            {
                rocket.transform.position = position;
                rocket.GetComponent<RocketMovement>().turnSpeed = UnityEngine.Random.Range(2, 4);
                rocket.GetComponent<RocketMovement>().speed = UnityEngine.Random.Range(3, 7);
                rocket.GetComponent<RocketMovement>().lifeTime = UnityEngine.Random.Range(7, 12);
                Instantiate(rocket);
            }
            else // Create random Bullet instance
            {
                bullet.GetComponent<BulletMovement>().speed = speed;
                bullet.GetComponent<BulletMovement>().givesPoints = false;
                bullet.transform.position = position;
                Instantiate(bullet);
            }
        }
    }
    private void LevelVultures (float diff)
    {
        // The chance is diff%: level 1 passes only on a roll of 0 (1%), and level 6 passes on 0 to
        // 5 (6%).
        if (UnityEngine.Random.Range(0, 100) < 0 + diff)
        {
            vulture.GetComponent<VultureMovement>().angularSpeed = UnityEngine.Random.Range(-Mathf.PI/4, Mathf.PI/4);
            vulture.GetComponent<VultureMovement>().angle = UnityEngine.Random.Range(0, Mathf.PI * 2);
            vulture.GetComponent<VultureMovement>().radius = UnityEngine.Random.Range(5f, 9f);
            vulture.GetComponent<VultureMovement>().waitTime = UnityEngine.Random.Range(2, 6);
            vulture.GetComponent<VultureMovement>().speed = UnityEngine.Random.Range(5, 7);
            if(UnityEngine.Random.Range(0,100) < 10)
            {
                vulture.GetComponent<VultureMovement>().givesPoints = true;
            }
            else
            {
                vulture.GetComponent<VultureMovement>().givesPoints = false;
            }
            Instantiate(vulture);
        }
    }
    private void LevelPillars(float diff)
    {
        if (pillarCooldown <= 0)
        {
            // gapCount is 1 or 2 and gap rows come from 0 to 4. Row 5 is therefore never a gap,
            // and two equal picks leave only one gap.
            int gapCount = UnityEngine.Random.Range(1, 3); //Pillars not to be spawned (lawful -> 6 pillars to spawn)
            List<int> gapRows = new List<int>();
            for (int i = 0; i < gapCount; i++)
            {
                gapRows.Add(UnityEngine.Random.Range(0, 5));
            }
            pillarBlock.transform.localScale = new Vector3(0.2f, upperBound.y / 3, 1);
            pillarBlock.GetComponent<PillarBlockMovement>().speed = new Vector3(-4.5f, 0, 0);
            for (int i = 0; i < 6; i++)
            {
                if (!gapRows.Contains(i))
                {
                    // Row i is centred at upperBound.y·(5 − 2i)/6. With upperBound.y 6 that gives
                    // 5, 3, 1, −1, −3 and −5: six bands, each upperBound.y/3 apart.
                    pillarBlock.transform.position = new Vector3(upperBound.x, upperBound.y * (5 - 2 * i) / 6, 0);
                    Instantiate(pillarBlock);
                }
            }
            // The cooldown shrinks with level, not diff: level 4 gives 2.25 − 0.8 = 1.45 s, and
            // from level 8 (0.65) it is held at 0.75 s.
            pillarCooldown = 2.25f - (level * 0.2f);
            if ( pillarCooldown < 0.75f)
            {
                pillarCooldown = 0.75f;
            }
        }
        else
        {
            pillarCooldown -= Time.deltaTime;
        }
    }
    private void LevelThrower(float diff)
    {
        // Passes when Range(0,200) < 1 + diff/4: level 1 passes only on 0 (0.5%), and level 4 on 0
        // or 1 (1%).
        if(UnityEngine.Random.Range(0,200)<1+diff/4)
        {
            Vector3 spawnPosition = new Vector3(UnityEngine.Random.Range(lowerBound.x,upperBound.x), UnityEngine.Random.Range(lowerBound.y, upperBound.y));
            Vector3 spawnPositionDistanceToPlayer = player.transform.position - spawnPosition;
            // Resamples until the spawn is at least 5 units from the player. The view must contain
            // such a point, or this loop cannot end.
            while (spawnPositionDistanceToPlayer.magnitude < 5)
            {
                spawnPosition = new Vector3(UnityEngine.Random.Range(lowerBound.x, upperBound.x), UnityEngine.Random.Range(lowerBound.y, upperBound.y));
                spawnPositionDistanceToPlayer = player.transform.position - spawnPosition;
            }
            thrower.transform.position = spawnPosition;
            Instantiate(thrower);
        }
    }
    private void LevelFallingRocks (float diff)
    {
        if (UnityEngine.Random.Range(0,100)< 5 + diff/2)
        {
            Vector3 position;
            Vector3 speed;
            // Enters from the left or right edge moving inward, with an upward speed of 4 to 7 and
            // a random uniform scale of 0.3 to 0.8.
            if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
            {
                position = new Vector3(lowerBound.x - 2, UnityEngine.Random.Range(lowerBound.y, upperBound.y), 0);
                speed = new Vector3(UnityEngine.Random.Range(3, 6), UnityEngine.Random.Range(4, 8), 0);
            }
            else
            {
                position = new Vector3(upperBound.x + 2, UnityEngine.Random.Range(lowerBound.y, upperBound.y), 0);
                speed = new Vector3(-UnityEngine.Random.Range(3, 6), UnityEngine.Random.Range(4, 8), 0);
            }
            fallingRock.transform.position = position;
            float size = UnityEngine.Random.Range(0.3f, 0.8f);
            fallingRock.transform.localScale = new Vector3(size, size , 1);
            fallingRock.GetComponent<FallingRockMovement>().speed = speed;
            Instantiate(fallingRock);
        }
    }
    /// <summary>
    /// Spawns two bombs once per level, each at least 3 units from the player; bombSpawned is
    /// cleared when a game starts or the next level is set up.
    /// </summary>
    private void LevelBulletBomb (float diff)
    {
        if (!bombSpawned)
        {
            Vector3 spawnPosition = new Vector3(UnityEngine.Random.Range(lowerBound.x, upperBound.x), UnityEngine.Random.Range(lowerBound.y, upperBound.y));
            Vector3 spawnPositionDistanceToPlayer = player.transform.position - spawnPosition;
            while (spawnPositionDistanceToPlayer.magnitude < 3)
            {
                spawnPosition = new Vector3(UnityEngine.Random.Range(lowerBound.x, upperBound.x), UnityEngine.Random.Range(lowerBound.y, upperBound.y));
                spawnPositionDistanceToPlayer = player.transform.position - spawnPosition;
            }
            bulletBomb.transform.position = spawnPosition;
            // The bomb receives diff itself, so on mixed levels it gets level/2 or level/4.
            bulletBomb.GetComponent<BulletBombControl>().diff = diff;
            Instantiate(bulletBomb);

            spawnPosition = new Vector3(UnityEngine.Random.Range(lowerBound.x, upperBound.x), UnityEngine.Random.Range(lowerBound.y, upperBound.y));
            spawnPositionDistanceToPlayer = player.transform.position - spawnPosition;
            while (spawnPositionDistanceToPlayer.magnitude < 3)
            {
                spawnPosition = new Vector3(UnityEngine.Random.Range(lowerBound.x, upperBound.x), UnityEngine.Random.Range(lowerBound.y, upperBound.y));
                spawnPositionDistanceToPlayer = player.transform.position - spawnPosition;
            }
            bulletBomb.transform.position = spawnPosition;
            bulletBomb.GetComponent<BulletBombControl>().diff = diff;
            bombSpawned = true;

            Instantiate(bulletBomb);
        }
    }
    private void LevelPlanes(float diff)
    {
        // Passes when an integer roll of 0 to 99 is below diff/4: levels 1 to 4 pass only on 0
        // (1%), and level 8 passes on 0 or 1 (2%).
        if (UnityEngine.Random.Range(0, 100) < diff / 4)
        {
            plane.GetComponent<PlaneMovement>().upperBound = upperBound;
            Instantiate(plane);
        }
    }
    #endregion

    #region cache
    // Public
    public bool turretDestroyed = false;

    // Private
    private float oneHPTime;
    private int livesTaken;
    private GameObject bullet;
    private GameObject rocket;
    private GameObject pickUp;
    private GameObject vulture;
    private GameObject pillarBlock;
    /// <summary>
    /// Seconds until the next pillar wave; 0 or below spawns one. Setup and StartGame zero it so
    /// that each pillar level starts with a wave.
    /// </summary>
    private float pillarCooldown;
    private GameObject thrower;
    private GameObject fallingRock;
    private GameObject bulletBomb;
    private bool bombSpawned;
    private GameObject plane;
    #endregion
}
