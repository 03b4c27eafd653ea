// The start: does the engine's part. Builds the "main" and "Tutorial" scenes and the prefabs in
// code (blank sprites, silent audio), loads "main" and plays it from commands on standard input,
// printing the state after each. The game's logic is all in src/.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game without the engine's editor. Main and Command drive it, and the builders below
/// create every object that the scripts in src/ look up by name, tag or Resources path.
/// </summary>
public static class Program
{
    /// <summary>
    /// Reads commands until standard input ends (ReadLine returns null) and prints one state line
    /// per command. Preferences are saved once, after input ends.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
        PlayerPrefs.Save();
    }

    /// <summary>Options: --lang es, --platform Android, --seed N, --prefs FILE.</summary>
    public static void Start(params string[] args)
    {
        // Option returns the word after the named flag, or null when the flag is absent. For
        // example, "--seed 7" gives "7".
        string Option(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
        Engine.Reset();
        // Only "en" (or no flag) and "es" choose a language; any other value becomes
        // SystemLanguage.Unknown.
        Application.systemLanguage = Option("--lang") switch { null or "en" => SystemLanguage.English, "es" => SystemLanguage.Spanish, _ => SystemLanguage.Unknown };
        // Enum.Parse throws on a name that is not a RuntimePlatform member. With no flag, the
        // platform is WindowsPlayer.
        Application.platform = Enum.Parse<RuntimePlatform>(Option("--platform") ?? "WindowsPlayer");
        UnityEngine.Random.InitState(int.Parse(Option("--seed") ?? "0"));
        PlayerPrefs.UseFile(Option("--prefs"));
        Engine.scenes["main"] = MainScene;
        Engine.scenes["Tutorial"] = TutorialScene;
        Prefabs();
        SceneManager.LoadScene("main");
        Engine.Frame(); // loads the scene
        Engine.Frame(); // starts it
    }

    /// <summary>touch X Y | touch NAME | release | wait S | press NAME; answers the state after it.</summary>
    public static string Command(string line)
    {
        // Empty entries are dropped, so extra spaces are ignored, and a blank line has no words
        // and falls to the help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parsing with the invariant culture reads "1.5" the same on any machine locale.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // Any two-word command except wait names an object, as in "touch Play" or "press Pause".
        // "touch 1 2" has three words and is read as coordinates.
        bool byName = words.Length == 2 && words[0] != "wait";
        GameObject named = byName ? GameObject.Find(words[1]) : null;
        // GameObject.Find only sees active objects, so a hidden zone or button cannot be touched
        // or pressed by name until its screen is shown.
        if (byName && named == null)
        {
            return "no active object named " + words[1];
        }
        switch (words.FirstOrDefault())
        {
            case "touch":
                // A touch by name aims at the object's position. For example, "touch Play" aims at
                // (0, 2) in the main scene.
                Vector3 at = words.Length > 2 ? new Vector3(Number(1), Number(2)) : named.transform.position;
                // The point is converted to screen space because PlayerMovement turns the mouse
                // position back into world space.
                Input.mousePosition = Camera.main.WorldToScreenPoint(at);
                // The touch stays held across later waits until a release command.
                Input.touching = true;
                break;
            case "release":
                Input.touching = false;
                break;
            case "wait":
                // Only wait advances time. The other commands change input or call listeners
                // without running frames.
                Engine.Run(Number(1));
                break;
            case "press":
                Button button = named.GetComponent<Button>();
                // Pressing a button whose interactable is false does nothing, but the state is
                // still reported.
                if (button.interactable)
                {
                    button.onClick.Invoke();
                }
                break;
            default:
                return "commands: touch X Y | touch NAME | release | wait S | press NAME";
        }
        return State();
    }

    static string State()
    {
        // A missing label gives null, which prints as empty. Newlines are replaced so the state
        // stays on one line.
        string Show(string name) => GameObject.Find(name)?.GetComponent<Text>().text.Replace("\n", " ");
        // The Tutorial scene has no _GameController, so hp and paused print empty there.
        GameController gc = GameObject.Find("_GameController")?.GetComponent<GameController>();
        var zones = Engine.objects.Where(o => o.activeSelf && o.GetComponent<PlayButton>() != null).Select(o => o.name);
        // Clones are grouped by name with the seven characters of "(Clone)" removed, so three
        // "Bullet(Clone)" objects show as Bullet=3.
        var spawned = Engine.objects.Where(o => o.name.EndsWith("(Clone)")).GroupBy(o => o.name[..^7]).Select(g => g.Key + "=" + g.Count());
        return $"scene={SceneManager.GetActiveScene().name} level={Show("Level")} score={Show("Score")} top={Show("TopScore")} " +
            $"hp={gc?.playerHP} paused={gc?.gamePaused} zones={string.Join(",", zones)} objects={string.Join(",", spawned)}";
    }

    /// <summary>
    /// Every object gets a SpriteRenderer before its other components, since several scripts and
    /// builders fetch one. size scales only x and y, and z stays 1.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float size = 1, string tag = "Untagged", params Type[] parts)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y);
        go.transform.localScale = new Vector3(size, size, 1);
        go.AddComponent<SpriteRenderer>();
        foreach (Type part in parts)
        {
            go.AddComponent(part);
        }
        return go;
    }

    static T Make<T>(string name, float x = 0, float y = 0) where T : Component => Make(name, x, y, 1, "Untagged", typeof(T)).GetComponent<T>();

    static void CameraAndPlayer()
    {
        // The MainCamera tag is what Camera.main finds. The camera sits at z = -10, behind the
        // objects at z = 0.
        Make("Main Camera", 0, 0, 1, "MainCamera", typeof(Camera), typeof(CameraMovement)).transform.position = new Vector3(0, 0, -10);
        // Rockets, throwers and vultures find this object by the name "Player", and ThrowerControl
        // checks the "Player" tag on contact.
        Make("Player", 0, 0, 0.5f, "Player", typeof(BoxCollider2D), typeof(PlayerMovement));
    }

    /// <summary>Gives a LanguageManager field its renderer and blank Spanish and English sprites.</summary>
    static void Label(LanguageManager languageManager, string field, GameObject shown)
    {
        // Fields are found by name through reflection, so field must match a public
        // LanguageManager field that also has _es and _en fields, for example about, about_es and
        // about_en.
        typeof(LanguageManager).GetField(field).SetValue(languageManager, shown.GetComponent<SpriteRenderer>());
        foreach (string language in new[] { "_es", "_en" })
        {
            typeof(LanguageManager).GetField(field + language).SetValue(languageManager, new Sprite { name = field + language });
        }
    }

    static GameObject Zone(string name, float x, float y)
    {
        // Each zone is scaled by 1.2 and gets a separate fill object at the same spot. The fill's
        // renderer starts fully transparent (alpha 0).
        PlayButton zone = Make(name, x, y, 1.2f, "Untagged", typeof(BoxCollider2D), typeof(PlayButton)).GetComponent<PlayButton>();
        zone.uiSprite = Make(name + " fill", x, y);
        zone.uiSprite.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        zone.rate = new Sprite { name = "rate" };
        return zone.gameObject;
    }

    static SetButton Slider(string key, float y)
    {
        // The slider is 4 by 0.6, and its fill starts at x = -2, the left end of a 4-wide bar
        // centred on 0.
        SetButton slider = Make(key, 0, y, 1, "Untagged", typeof(BoxCollider2D), typeof(SetButton)).GetComponent<SetButton>();
        slider.transform.localScale = new Vector3(4, 0.6f, 1);
        // key is the PlayerPrefs name that MusicController or PlayerMovement reads, such as
        // setMusicVal for music volume.
        slider.key = key;
        slider.fill = Make(key + " fill", -2, y);
        return slider;
    }

    /// <summary>
    /// The object names here are the ones scripts look up, such as "_GameController" and "Play". A
    /// renamed object is no longer found by those lookups.
    /// </summary>
    static void MainScene()
    {
        CameraAndPlayer();
        Make("Shield0");
        Make("Shield1");
        Make<Text>("Level");
        Make<Text>("Score");
        Make<Text>("TopScore");
        Make<Image>("ProgressBar");
        Button pause = Make<Button>("Pause");
        Button backInGame = Make<Button>("BackInGame");
        Make<ServicesManager>("SocialManager");
        Make<AdsManager>("AdsManager");
        Make<Purchaser>("Purchaser");
        // Four controllers share one object, so they can reach each other with GetComponent.
        GameObject gco = Make("_GameController", 0, 0, 1, "Untagged", typeof(GameController), typeof(UIController), typeof(MusicController), typeof(AchControl));
        GameController gc = gco.GetComponent<GameController>();
        gc.progBarIniColor = new Color(0, 1, 0);
        gc.progBarLowColor = new Color(1, 0, 0);
        gc.pointsColor = new Color(1, 1, 0);
        gc.extraLifeUsedColor = new Color(1, 0.5f, 0);
        pause.onClick.AddListener(gc.PauseGame);
        backInGame.onClick.AddListener(gc.RestartToMenu);

        MusicController music = gco.GetComponent<MusicController>();
        music.menuMusic = gco.AddComponent<AudioSource>();
        music.gameMusic = gco.AddComponent<AudioSource>();
        music.ambientMusic = gco.AddComponent<AudioSource>();
        music.hit = gco.AddComponent<AudioSource>();
        music.revive = gco.AddComponent<AudioSource>();

        UIController ui = gco.GetComponent<UIController>();
        // The order matters: menu[1], menu[2] and menu[6] are picked out below for labels.
        ui.menu = new[] { Zone("Play", 0, 2), Zone("Settings", -1.5f, -1.5f), Zone("About", 1.5f, -1.5f), Zone("Ads", -1.5f, -3.5f),
            Zone("Achievements", 0, -3.5f), Zone("LeaderBoards", 1.5f, -3.5f), Make("menuHelp", 0, 4) };
        ui.sliders = new[] { Slider("setMusicVal", 3), Slider("setSFXVal", 1.5f), Slider("setBallSpeedVal", 0) };
        // About and the buy screen build their own BackMenu or BuyBackMenu zones, so those names
        // occur on two objects.
        ui.settings = ui.sliders.Select(s => s.gameObject).Append(Zone("BackMenu", 0, -1.5f)).ToArray();
        ui.about = new[] { Make("aboutText", 0, 2), Zone("BackMenu", 0, -1.5f) };
        ui.deathScreen = new[] { Make("deathBox", 0, 3), Zone("watchAd", -1.5f, 0), Zone("removeAds", 1.5f, 0), Zone("BuyBackMenu", 0, -1.5f) };
        ui.buyScreen = new[] { Zone("Buy", 0, 0), Zone("BuyBackMenu", 0, -1.5f) };
        ui.purchSucc = Make("purchSucc", 0, 4);
        // Every screen except the menu starts hidden, which matches the state ResetUI restores.
        foreach (GameObject hidden in ui.settings.Concat(ui.about).Concat(ui.deathScreen).Concat(ui.buyScreen).Append(ui.purchSucc))
        {
            hidden.SetActive(false);
        }

        LanguageManager languageManager = Make<LanguageManager>("LanguageManager");
        // shown and fields are parallel arrays: shown[i] gets the sprites for fields[i], so the
        // About zone gets "about".
        GameObject[] shown = { ui.menu[2], ui.menu[1], ui.sliders[0].gameObject, ui.sliders[1].gameObject, ui.sliders[2].gameObject,
            ui.deathScreen[0], ui.deathScreen[1], ui.deathScreen[2], ui.menu[6], ui.purchSucc };
        string[] fields = { "about", "settings", "setMusic", "setSFX", "setBallSpeed", "deathBox", "watchAd", "removeAds", "menuHelp", "purchSucc" };
        for (int i = 0; i < fields.Length; i++)
        {
            Label(languageManager, fields[i], shown[i]);
        }
    }

    static void TutorialScene()
    {
        // With no _GameController in this scene, PlayerMovement ignores all triggers and only adds
        // to the tutorial's timeMoved.
        CameraAndPlayer();
        TutorialController tutorial = Make<TutorialController>("TutorialController");
        LanguageManager languageManager = Make<LanguageManager>("LanguageManager");
        tutorial.tut0 = Make("tut0");
        tutorial.tut1 = Make("tut1");
        tutorial.tut2 = Make("tut2");
        tutorial.tut3 = Make("tut3");
        tutorial.logo = Make("logo");
        // Field names run one ahead of the objects: tut0 gets the tut1 sprites, and so on up to
        // tut3 with tut4.
        Label(languageManager, "tut1", tutorial.tut0);
        Label(languageManager, "tut2", tutorial.tut1);
        Label(languageManager, "tut3", tutorial.tut2);
        Label(languageManager, "tut4", tutorial.tut3);
    }

    static GameObject Prefab(string path, string tag, float size, params Type[] parts)
    {
        // The prefab is named after the path's second part, so "BulletLevel/Bullet" is named
        // Bullet. Every prefab gets a BoxCollider2D first and CommonDelete last.
        GameObject prefab = Make(path.Split('/')[1], 0, 0, size, tag, parts.Prepend(typeof(BoxCollider2D)).Append(typeof(CommonDelete)).ToArray());
        // These paths are the ones BulletBombControl and ThrowerControl pass to Resources.Load.
        Engine.RegisterPrefab(path, prefab);
        return prefab;
    }

    static void Prefabs()
    {
        Prefab("BulletLevel/Bullet", "Hazard", 0.3f, typeof(BulletMovement));
        Prefab("BulletLevel/Rocket", "Rocket", 0.3f, typeof(RocketMovement));
        Prefab("BulletLevel/PickUp", "PickUp", 0.4f, typeof(PickUpMovement));
        Prefab("VulturesLevel/Vulture", "Hazard", 0.5f, typeof(VultureMovement));
        Prefab("PillarsLevel/PillarBlock", "Hazard", 1, typeof(Rigidbody2D), typeof(PillarBlockMovement));
        Prefab("ThrowerLevel/Thrower", "Untagged", 0.6f, typeof(ThrowerControl));
        Prefab("FallingRocksLevel/FallingRock", "Hazard", 1, typeof(FallingRockMovement));
        Prefab("BulletBombLevel/BulletBomb", "Hazard", 0.6f, typeof(BulletBombControl));
        // The plane's bomb field points at the PlaneBomb prefab, which PlaneMovement sets up and
        // copies on each drop.
        Prefab("PlanesLevel/Plane", "Hazard", 0.8f, typeof(PlaneMovement)).GetComponent<PlaneMovement>().bomb =
            Prefab("PlanesLevel/PlaneBomb", "Hazard", 0.3f, typeof(PlaneBombMovement));
        // The explosion has only its SpriteRenderer, with no collider and no CommonDelete.
        Engine.RegisterPrefab("_CommonDelete/Explosion ball", Make("Explosion ball"));
    }
}
