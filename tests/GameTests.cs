/*
 * Tests the game end to end. Each test clears the saved prefs, launches the program and drives it
 * with text commands such as touch, press, wait and release. It then checks the state string the
 * last command returns, along with PlayerPrefs, the engine log and the live objects. Quiet, Spawn
 * and NextLevel set GameController fields directly to build a scene that a player could not reach
 * quickly. The engine and PlayerPrefs are static and shared between tests, which is why parallel
 * runs are switched off.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scenes that examples/Host builds, through its own commands.
public class GameTests
{
    /// <summary>
    /// The trailing space makes Contains match the whole zone list, so a longer list starting with
    /// these names does not pass.
    /// </summary>
    const string Menu = "zones=Play,Settings,About,Ads,Achievements,LeaderBoards ";

    /// <summary>
    /// DeleteAll keeps one test's prefs out of the next. The two keys set here are what take the
    /// launch to the menu instead of the tutorial, as the first test shows. The 0.1 s wait runs six
    /// frames, so Awake and Start have run before the state is read.
    /// </summary>
    static string Start(bool playedTutorial = true, params string[] args)
    {
        PlayerPrefs.DeleteAll();
        if (playedTutorial)
        {
            PlayerPrefs.SetFloat("MaxScore", 0);
            PlayerPrefs.SetInt("PlayedTutorial", 1);
        }
        Program.Start(args);
        return Do("wait 0.1");
    }

    /// <summary>
    /// Only the state from the last command is returned; with no commands the result is null.
    /// </summary>
    static string Do(params string[] commands)
    {
        string state = null;
        foreach (string command in commands)
            state = Program.Command(command);
        return state;
    }
    /// <summary>
    /// This throws a NullReferenceException when no active object has that name, because
    /// GameObject.Find then gives null.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static GameController Game => Find<GameController>("_GameController");
    static MusicController Music => Find<MusicController>("_GameController");
    static int Logged(string text) => Engine.log.Count(l => l.Contains(text));
    /// <summary>
    /// Strips the 7-character "(Clone)" suffix, so "Bullet(Clone)" counts as "Bullet". Each prefab
    /// name appears once.
    /// </summary>
    static string[] Spawned() => Engine.objects.Where(o => o.name.EndsWith("(Clone)")).Select(o => o.name[..^7]).Distinct().ToArray();

    static GameController Play()
    {
        // Holds the Play zone for 1.5 s, long enough for it to fire (0.4 s is not, per the menu
        // test). Then it touches the world origin briefly and releases.
        Do("touch Play", "wait 1.5", "touch 0 0", "wait 0.3", "release");
        return Game;
    }

    /// <summary>Stops the level's own spawns and clears them, so a test places its hazards itself.</summary>
    static GameController Quiet()
    {
        GameController gc = Game;
        gc.currentChallenge = 7;
        Do("wait 0.1");
        // Destroy takes effect at the end of a frame, so the 0.05 s wait is what actually removes
        // the pattern's objects.
        gc.currentBulletObjects.ForEach(o => Object.Destroy(o));
        Do("wait 0.05");
        return gc;
    }

    static GameObject Spawn(string path, Vector3 at, bool givesPoints = false)
    {
        // The speed and givesPoints changes are made on the registered prefab itself. Later clones
        // of that prefab in the same run start with them too.
        GameObject prefab = (GameObject)Resources.Load(path);
        prefab.transform.position = at;
        if (prefab.GetComponent<BulletMovement>() is BulletMovement bullet)
        {
            bullet.speed = new Vector3();
            bullet.givesPoints = givesPoints;
        }
        if (prefab.GetComponent<PickUpMovement>() is PickUpMovement pickUp)
            pickUp.speed = new Vector3();
        return Object.Instantiate(prefab);
    }

    /// <summary>Ends the level; the next one, at level + 1, runs the pattern after its rest.</summary>
    static void NextLevel(GameController gc, int level, int pattern)
    {
        // Levels count up by one when a level ends; the first level's end shows Level "2". So
        // NextLevel(gc, 9, p) sets 8, the zero timer ends it, and level 9 follows. Setting
        // currentChallenge after the 2 s rest overrides whatever pattern was picked.
        gc.level = level - 1;
        gc.levelRemainingTime = 0;
        Do("wait 2");
        gc.currentChallenge = pattern;
    }

    [Fact]
    public void FirstRunSetsDefaultsAndGoesToTheTutorialLaterRunsShowTheMenu()
    {
        // Without PlayedTutorial the launch goes to the tutorial and writes the defaults checked
        // below.
        Assert.StartsWith("scene=Tutorial", Start(false));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayedTutorial"));
        Assert.Equal(1, PlayerPrefs.GetInt("MaxLevel"));

        PlayerPrefs.SetInt("PlayedTutorial", 1);
        PlayerPrefs.SetFloat("MaxScore", 42);
        // This launch skips DeleteAll, so the saved MaxScore of 42 shows in the menu's top text.
        Program.Start();
        string state = Do("wait 0.1");
        Assert.Contains("scene=main", state);
        Assert.Contains("top=Top:  Score: 42 Level: 1", state);
        Assert.Contains(Menu, state);
    }

    [Fact]
    public void TutorialHintsWaitForMovementThenMainLoads()
    {
        Start(false);
        Do("wait 5");
        Assert.True(Find<SpriteRenderer>("tut0").color.a >= 1);
        Assert.Equal(0, Find<SpriteRenderer>("tut1").color.a);

        // The second hint only fades in once the player has moved, which the touch at (2, 0)
        // provides.
        Do("touch 2 0", "wait 4");
        Assert.True(Find<SpriteRenderer>("tut1").color.a > 0.9f);
        Assert.StartsWith("scene=main", Do("wait 12"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayedTutorial"));
    }

    [Fact]
    public void SpanishGetsSpanishLabelsOtherLanguagesEnglish()
    {
        Start(true, "--lang", "es");
        Assert.Equal("about_es", Find<LanguageManager>("LanguageManager").about.sprite.name);
        Assert.Contains("Puntos", Find<Text>("TopScore").text);
        Start(false, "--lang", "es");
        Assert.Equal("tut1_es", Find<LanguageManager>("LanguageManager").tut1.sprite.name);
        Start(true, "--lang", "fr");
        Assert.Equal("watchAd_en", Find<LanguageManager>("LanguageManager").watchAd.sprite.name);
        Assert.Contains("Score:", Find<Text>("TopScore").text);
    }

    [Fact]
    public void MenuZonesFireWhenFilledAndDrainWhenLeftEarly()
    {
        Start();
        // Leaving Settings after 0.4 s does not fire it. The fill drains back to alpha 0 and the
        // menu stays as it was.
        Do("touch Settings", "wait 0.4", "touch 0 0", "wait 0.5");
        Assert.Equal(0, Find<SpriteRenderer>("Settings fill").color.a);
        Assert.Contains(Menu, Do("wait 0.1"));

        Assert.Contains("zones=BackMenu ", Do("touch Settings", "wait 1.5"));
        Assert.Contains(Menu, Do("touch BackMenu", "wait 1.5"));
        Assert.Contains("zones=BackMenu ", Do("touch About", "wait 1.5"));
        Assert.NotNull(GameObject.Find("aboutText"));
        Assert.Contains(Menu, Do("touch BackMenu", "wait 1.5"));

        Do("touch Play", "wait 0.6");
        // The menu music is already fading out partway through the switch to the game.
        Assert.True(Music.menuMusic.volume < 0.4f);
        string state = Do("wait 0.6");
        Assert.Contains("level=1 ", state);
        Assert.Contains("zones= ", state);
        Assert.True(Music.gameMusic.isPlaying);
    }

    [Fact]
    public void SlidersSaveTheirValueAndMusicSoundsAndBallSpeedFollow()
    {
        Start();
        Do("touch Settings", "wait 1.5");
        Assert.Equal(0.5f, Find<SetButton>("setSFXVal").value);

        Do("touch 1 3", "wait 1");
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("setMusicVal"), 2);
        Assert.Equal(0.75f, Music.menuMusic.volume, 2);
        // These world points fall on the Settings sliders. The touch at (-2.2, 1.5) drags the
        // sound-effects volume to 0.
        Do("touch -2.2 1.5", "wait 1");
        Assert.Equal(0f, Music.hit.volume);

        Do("touch 2.2 0", "wait 1");
        Transform player = Find<Transform>("Player");
        Vector3 from = player.position;
        // At ball speed 1 the player covers more than 1.2 units in 0.1 s.
        Do("touch 2.2 -3", "wait 0.1");
        Assert.Equal(1f, PlayerPrefs.GetFloat("setBallSpeedVal"));
        Assert.True((player.position - from).magnitude > 1.2f);
    }

    [Fact]
    public void LevelsRunTheirTimerAndEachPatternSpawnsAndMovesItsHazards()
    {
        // The seed makes the random pattern mix repeatable. The player's collider is disabled so
        // hazards cannot end the run.
        Start(true, "--seed", "3");
        GameController gc = Play();
        Find<Collider2D>("Player").enabled = false;
        Do("wait 10");
        Assert.InRange(Find<Image>("ProgressBar").fillAmount, 0.25f, 0.33f);
        Assert.Equal(1, Find<Image>("ProgressBar").color.r);
        Do("wait 6");
        Assert.Equal("2", Find<Text>("Level").text);
        Assert.True(gc.points >= 20 + 15);

        string[] spawns = { "Bullet", "Vulture", "PillarBlock", "Thrower", "FallingRock", "BulletBomb", "Plane" };
        string[] movers = { "Bullet", "Vulture", "PillarBlock", "Bullet", "FallingRock", "Bullet", "PlaneBomb" };
        // Each pass forces one pattern (0–6) at level 9. spawns names the clone that pattern
        // creates, and movers names the clone that must move within 0.2 s: the Thrower and
        // BulletBomb shoot Bullets, and the Plane drops PlaneBombs.
        for (int pattern = 0; pattern < 7; pattern++)
        {
            NextLevel(gc, 9, pattern);
            Do("wait 3");
            Assert.Contains(spawns[pattern], Spawned());
            Transform mover = GameObject.Find(movers[pattern] + "(Clone)").transform;
            Vector3 from = mover.position;
            Do("wait 0.2");
            Assert.NotEqual(from, mover.position);
        }

        // levelsAtOnce is private and read by reflection. Level 5 mixes the patterns in x and y,
        // and level 15 mixes x, y and z. Pattern 0 is left out of the check because patterns 3 and
        // 5 also produce Bullet clones.
        FieldInfo mix = typeof(GameController).GetField("levelsAtOnce", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (int level in new[] { 5, 15 })
        {
            NextLevel(gc, level, 0);
            Do("wait 6");
            Vector3 rolled = (Vector3)mix.GetValue(gc);
            float[] mixed = level == 5 ? new[] { rolled.x, rolled.y } : new[] { rolled.x, rolled.y, rolled.z };
            for (int pattern = 1; pattern < 7; pattern++)
                Assert.Equal(mixed.Contains(pattern), Spawned().Contains(spawns[pattern]));
        }
    }

    [Fact]
    public void HitsCostAShieldPickUpsAddALifePointsAddPoints()
    {
        Start();
        Play();
        GameController gc = Quiet();
        Transform camera = Find<Transform>("Main Camera");
        Vector3 player = Find<Transform>("Player").position, rest = camera.position;
        // The bullet placed on the player costs one shield. The hit also clears the bullet 1.5
        // units away, while the one 4 units below survives.
        GameObject near = Spawn("BulletLevel/Bullet", player + new Vector3(1.5f, 0));
        GameObject far = Spawn("BulletLevel/Bullet", player + new Vector3(0, -4));
        Spawn("BulletLevel/Bullet", player);
        Do("wait 0.05");
        Assert.Equal(2, gc.playerHP);
        Assert.False(Find<SpriteRenderer>("Shield1").enabled);
        // A hit slows time below half speed and moves the camera; both are back to normal within
        // 1.5 s.
        Assert.True(Time.timeScale < 0.5f);
        Assert.NotEqual(rest, camera.position);
        Assert.True(near == null);
        Assert.False(far == null);
        Do("wait 1.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(rest, camera.position);

        GameObject pickUp = Spawn("BulletLevel/PickUp", player);
        Do("wait 0.1");
        Assert.Equal(3, gc.playerHP);
        Assert.Equal(1, PlayerPrefs.GetInt("LivesTaken"));
        Assert.True(pickUp == null);

        float points = gc.points;
        // A points-giving bullet adds at least 10 points and costs no health.
        GameObject bonus = Spawn("BulletLevel/Bullet", player, true);
        Do("wait 0.1");
        Assert.True(gc.points >= points + 10);
        Assert.True(bonus == null);
        Assert.Equal(3, gc.playerHP);
    }

    [Fact]
    public void DeathScreenAnAdRevivesOnceAndBuyBackMenuSavesTheRecords()
    {
        Start();
        GameController gc = Play();
        Quiet();
        // Setting health to 0 directly brings up the death screen on the next frames.
        gc.playerHP = 0;
        Assert.Contains("zones=watchAd,removeAds,BuyBackMenu ", Do("wait 0.1"));
        Assert.True(Music.ambientMusic.isPlaying);

        // A skipped ad keeps the player dead with the same zones. A finished ad revives the player
        // with 3 health.
        Advertisement.result = ShowResult.Skipped;
        Assert.Contains("hp=0 paused=False zones=watchAd,removeAds,BuyBackMenu ", Do("touch watchAd", "wait 1.5"));
        Advertisement.result = ShowResult.Finished;
        string state = Do("touch 0 -3", "wait 0.5", "touch watchAd", "wait 1.5");
        Assert.Contains("hp=3 paused=False zones= ", state);
        Assert.True(Music.revive.isPlaying);
        Assert.True(Music.gameMusic.isPlaying);

        // The ad revive has been spent, so this death leads back to the menu.
        gc.playerHP = 0;
        Assert.Contains(Menu, Do("touch 0 0", "wait 0.1"));

        Play();
        gc.currentChallenge = 5;
        Do("wait 0.1");
        Quiet();
        // Dying with 500 points and leaving through BuyBackMenu saves the new MaxScore. It also
        // posts the score and the death report exactly once.
        gc.points = 500;
        gc.playerHP = 0;
        Assert.Contains(Menu, Do("wait 0.1", "touch BuyBackMenu", "wait 1.5"));
        Assert.Equal(500, PlayerPrefs.GetFloat("MaxScore"));
        Assert.Equal(1, Logged("Play Games: score pointsBoard 500"));
        Assert.Equal(1, Logged("Analytics Player Death: Level=1, Points=500"));
        Assert.Contains("Score: 500", Find<Text>("TopScore").text);

        Play();
        gc.currentChallenge = 5;
        // The objects field of the state counts live clones by name.
        Assert.Contains("objects=BulletBomb=2", Do("wait 0.1"));
    }

    [Fact]
    public void PauseStopsTimeAndBackInGameReturnsToTheMenu()
    {
        Start();
        GameController gc = Play();
        // BackInGame does nothing while the game is not paused.
        Assert.Contains("level=1 ", Do("press BackInGame", "wait 0.1"));

        string state = Do("press Pause", "wait 0.1");
        Assert.Contains("level=Paused", state);
        Assert.Contains("paused=True", state);
        // While paused, the level timer stays where it was.
        float left = gc.levelRemainingTime;
        Do("wait 1");
        Assert.Equal(left, gc.levelRemainingTime);
        Assert.Contains("paused=False", Do("press Pause", "wait 0.1"));
        Assert.True(gc.levelRemainingTime < left);

        Assert.Contains(Menu, Do("press Pause", "wait 0.1", "press BackInGame", "wait 0.1"));
        Assert.False(gc.playingGame);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AchievementsUnlockOnceAndTheMenuZonesShowThemAfterSignIn()
    {
        Start();
        GameController gc = Play();
        gc.points = 150;
        Do("wait 0.5");
        // The 100-point achievement is logged once, although several frames pass with more than
        // 100 points.
        Assert.Equal(1, Logged("progress achievementLogro100Puntos 100"));
        Do("press Pause", "wait 0.1", "press BackInGame", "wait 0.1");
        Assert.Equal(1, Logged("score pointsBoard 15"));

        Do("touch Achievements", "wait 1.5");
        Assert.Equal(1, Logged("signed in"));
        Assert.Equal(1, Logged("achievements UI"));
        Do("touch LeaderBoards", "wait 1.5");
        Assert.Equal(1, Logged("leaderboards UI"));
        // Sign-in happens once and is reused when the leaderboards open.
        Assert.Equal(1, Logged("signed in"));
    }

    [Fact]
    public void UnpaidPurchaseFailsFromTheMenuAndTheDeathScreen()
    {
        Start();
        // UnityPurchasing.pays is left false here, so the purchase logs "unpaid" and saves
        // nothing.
        Assert.Contains("zones=Buy,BuyBackMenu ", Do("touch Ads", "wait 1.5"));
        Do("touch Buy", "wait 1.5");
        Assert.Equal(1, Logged("unpaid"));
        Assert.Equal(0, PlayerPrefs.GetInt("ExtraLifeBought"));
        Assert.Null(GameObject.Find("purchSucc"));

        Do("touch BuyBackMenu", "wait 1.5");
        GameController gc = Play();
        Quiet();
        gc.playerHP = 0;
        Assert.Contains("hp=0 paused=False zones=Buy,BuyBackMenu ", Do("wait 0.1", "touch removeAds", "wait 1.5"));
    }

    [Fact]
    public void BoughtExtraLifeRevivesAtOnceAndTurnsAdsIntoTheRateZone()
    {
        Start(true, "--platform", "Android");
        UnityPurchasing.pays = true;
        Do("touch Ads", "wait 1.5", "touch Buy", "wait 1.5");
        Assert.Equal(1, PlayerPrefs.GetInt("ExtraLifeBought"));
        Assert.NotNull(GameObject.Find("purchSucc"));

        Assert.Contains(Menu, Do("touch BuyBackMenu", "wait 1.5"));
        Assert.Null(GameObject.Find("purchSucc"));
        // After the purchase, the Ads zone shows the rate sprite and opens a URL instead of the
        // store.
        Assert.Equal("rate", Find<SpriteRenderer>("Ads").sprite.name);
        Assert.Contains(Menu, Do("touch Ads", "wait 1.5"));
        Assert.Equal(1, Logged("OpenURL"));

        GameController gc = Play();
        Quiet();
        gc.playerHP = 0;
        // With the bought extra life, death revives the player at once with no death screen.
        Assert.Contains("hp=3 paused=False zones= ", Do("wait 0.1"));
        Assert.True(gc.extraLifeUsed);
    }

    [Fact]
    public void TouchingAThrowerKillsItAndALevelWithNoneKilledUnlocksItsAchievement()
    {
        Start();
        GameController gc = Play();
        Quiet();
        // Pattern 3 is the Thrower. Touching it kills it and sets turretDestroyed, so finishing
        // this level does not unlock the achievement.
        NextLevel(gc, 8, 3);
        Do("wait 3");
        GameObject thrower = GameObject.Find("Thrower(Clone)");
        Do("touch Thrower(Clone)", "wait 1");
        Assert.True(thrower == null);
        Assert.True(gc.turretDestroyed);
        gc.levelRemainingTime = 0.05f;
        Do("wait 0.1");
        Assert.Equal(0, Logged("achievementSuperarNivelBolasQueDisparanSinMatar"));

        Do("wait 2.1");
        // The next level runs the same pattern with no Thrower killed, so the achievement is
        // unlocked.
        gc.currentChallenge = 3;
        gc.levelRemainingTime = 0.05f;
        Do("wait 0.1");
        Assert.Equal(1, Logged("achievementSuperarNivelBolasQueDisparanSinMatar"));
    }
}
