// The start: plays the part of Unity's player. It builds the menu (build index 0) and game (build index 1)
// scenes in code from the project's scripts, runs the frame loop and takes typed commands as mouse and keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Both scenes' settings write to this one mixer, and as a static field it outlives every scene
    /// load, so what the menu's settings set is still read by Show in the game scene.
    /// </summary>
    static readonly AudioMixer Mixer = new AudioMixer();
    /// <summary>
    /// Collects all that is written to the error stream; Run empties it before each command, so the
    /// Sounds line lists only what played during that command.
    /// </summary>
    static readonly StringWriter Log = new StringWriter();

    /// <summary>
    /// Boots once, then answers each console line until input ends or a script calls
    /// Application.Quit; Quitting is checked only before the next read, so the answer to the
    /// quitting command still prints.
    /// </summary>
    public static void Main()
    {
        Console.WriteLine(Boot());
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(Command(line));
            }
            catch (Exception error)
            {
                // As in Unity, a failing command or script is reported and the game goes on.
                Console.WriteLine(error.Message);
            }
        }
    }

    /// <summary>
    /// Registers the scenes, loads the menu and shows its first frame.
    /// </summary>
    public static string Boot()
    {
        // Debug.Log writes to the error stream, so redirecting it here lets Show collect the lines
        // AudioSource.Play writes instead of printing them.
        Console.SetError(Log);
        // The list index is the build index SceneManager.LoadScene takes: 0 builds MenuScene and 1
        // GameScene. Clearing first keeps a second Boot from appending duplicates.
        Engine.Scenes.Clear();
        Engine.Scenes.Add(MenuScene);
        Engine.Scenes.Add(GameScene);
        Engine.Boot();
        // One frame runs every script's Start before the first screen is described.
        return Run(Engine.Frame);
    }

    /// <summary>
    /// Plays one typed command and answers with what the screen now shows.
    /// </summary>
    public static string Command(string line)
    {
        // Splitting at most once keeps a path with spaces whole: "click Planet/North America"
        // gives click and the rest Planet/North America. last marks the rest's final space, which
        // drag uses to find its numbers.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        int last = rest.LastIndexOf(' ');
        switch (words[0])
        {
            case "click":
                // An empty rest clicks with no pointer at all; otherwise the target is the first
                // object, in creation order, whose path ends with the given one.
                GameObject target = rest == "" ? null : Find<Transform>(rest).FirstOrDefault()?.gameObject;
                // The click comes a frame after the screen the player saw, as a hand is never quicker than that.
                return rest != "" && target == null ? "Nothing is called " + rest : Run(() =>
                {
                    // Engine.Click then runs a frame of its own with the button down over the
                    // target, so a click takes two frames in all.
                    Engine.Frame();
                    Engine.Click(target);
                });
            case "drag":
                // The last two words are the mouse deltas: for "Planet 5 -3", last is 8 and middle
                // 6, giving the path Planet, DX " 5" and DY " -3", which float.Parse accepts with
                // the leading space. With fewer than two numbers Substring or Parse throws and
                // Main reports it; an unknown path drags with no pointer, so no OnMouseDrag runs.
                int middle = rest.LastIndexOf(' ', last - 1);
                Transform dragged = Find<Transform>(rest.Substring(0, middle)).FirstOrDefault();
                return Run(() => Engine.Drag(dragged?.gameObject, float.Parse(rest.Substring(middle, last - middle)), float.Parse(rest.Substring(last))));
            case "key":
                // Input.GetKeyDown compares lowercase names, so "key P" becomes p and matches
                // KeyCode.P; the key counts only during the one frame Engine.Key runs.
                return Run(() => Engine.Key(rest.ToLowerInvariant()));
            case "press":
                // If the only match sits on a hidden or blocked panel, Use skips the listener but
                // the frame still runs. That frame lets Update react and lets a scene load the
                // listener asked for take place.
                Button button = Pick<Button>(rest);
                return button == null ? "No button " + rest : Run(() =>
                {
                    Use(button, button.onClick.Invoke);
                    Engine.Frame();
                });
            case "set":
                string name = rest.Split(' ')[0], value = rest.Substring(name.Length).Trim();
                Slider slider = Pick<Slider>(name);
                Toggle toggle = Pick<Toggle>(name);
                TMP_Dropdown dropdown = Pick<TMP_Dropdown>(name);
                // A slider, toggle and dropdown sharing the name are all set. Any value but on
                // turns a toggle off. A dropdown takes an option's text, so "set Quality High"
                // selects index 2, or else an index. A value that does not parse throws only where
                // such a control was found.
                return Run(() =>
                {
                    Use(slider, () => slider.value = float.Parse(value));
                    Use(toggle, () => toggle.isOn = value == "on");
                    Use(dropdown, () => dropdown.value = dropdown.options.Contains(value) ? dropdown.options.IndexOf(value) : int.Parse(value));
                    Engine.Frame();
                });
            case "wait":
                return Run(() =>
                {
                    // Each frame stands for 0.02 s, so "wait 1" runs 50 frames and "wait 0.1"
                    // five; a negative or tiny value runs none. Frames still run while
                    // Time.timeScale is 0, only with a deltaTime of 0.
                    for (int frame = (int)MathF.Round(float.Parse(rest) / 0.02f); frame > 0; frame--)
                    {
                        Engine.Frame();
                    }
                });
        }
        // An empty or unknown command gets this help and plays no frame.
        return "Commands: click PATH, drag PATH DX DY, key K, press NAME, set NAME VALUE, wait SECONDS";
    }

    static string Run(Action play)
    {
        Log.GetStringBuilder().Clear();
        int scene = SceneManager.GetActiveScene().buildIndex;
        play();
        // A newly loaded scene shows after its first frame, as in Unity.
        if (SceneManager.GetActiveScene().buildIndex != scene)
        {
            // Engine loads a requested scene at the very end of a frame, so without this frame the
            // screen would show the new scene before any of its scripts had started.
            Engine.Frame();
        }
        return Show();
    }

    static string Show()
    {
        List<GameObject> scene = Engine.Scene;
        List<string> lines = new List<string>();
        // Groups includes the panel's own group, so a panel shows only while it and every group
        // above it have alpha above 0.
        foreach (GameObject panel in scene.Where(obj => obj.GetComponent<CanvasGroup>() != null && Groups(obj).All(group => group.alpha > 0)))
        {
            // Only direct children are described; those Describe gives null for are dropped.
            lines.Add("[" + panel.name + "] " + string.Join(" | ", Children(panel).Select(Describe).Where(shown => shown != null)));
        }
        // Prefabs stay out of Engine.Scene, so only copies made at run time show here; a copy
        // keeps the EventInfo tag.
        foreach (GameObject info in scene.Where(obj => obj.tag == "EventInfo"))
        {
            lines.Add("[Info] " + string.Join(" | ", Children(info).Select(text => text.GetComponent<TMP_Text>().text)));
        }
        // Events are listed only in the game scene, where an object tagged Planet exists.
        if (scene.Any(obj => obj.tag == "Planet"))
        {
            lines.Add("Events: " + string.Join(", ", scene.Where(obj => obj.tag == "Event").Select(Path)));
        }
        foreach (GameObject turning in scene.Where(obj => obj.GetComponent<MenuRotation>() != null || obj.GetComponent<SphereRotation>() != null))
        {
            Vector3 angles = turning.transform.eulerAngles;
            lines.Add(turning.name + " rotation: " + angles.x.ToString("0.#") + ", " + angles.y.ToString("0.#") + ", " + angles.z.ToString("0.#"));
        }
        // GetFloat leaves 0 while no volume has been set, so the line then reads volume 0.
        Mixer.GetFloat("Volume", out float volume);
        lines.Add("Display: " + Screen.currentResolution.width + " x " + Screen.currentResolution.height + (Screen.fullScreen ? ", full screen" : ", windowed") + ", quality " + QualitySettings.GetQualityLevel() + ", volume " + volume);
        // AudioSource.Play logs the source's name plus " plays"; stripping the suffix leaves names
        // such as MenuMusic.
        IEnumerable<string> sounds = Log.ToString().Split('\n').Where(logged => logged.EndsWith(" plays")).Select(logged => logged.Replace(" plays", ""));
        lines.Add("Sounds: " + string.Join(", ", sounds));
        return string.Join("\n", lines);
    }

    /// <summary>
    /// The first matching component decides, in this order, so text wins over an image on the same
    /// object. A fill of 0.456 shows as 46%; a dropdown shows its selected option, blank when the
    /// index is past the options, then all options; a bare button shows in parentheses; anything
    /// else gives null.
    /// </summary>
    static string Describe(GameObject obj)
    {
        if (obj.GetComponent<TMP_Text>() is TMP_Text text)
        {
            return obj.name + ": " + text.text;
        }
        if (obj.GetComponent<Image>() is Image bar)
        {
            return obj.name + ": " + Mathf.Round(bar.fillAmount * 100) + "%";
        }
        if (obj.GetComponent<Slider>() is Slider slider)
        {
            return obj.name + ": " + slider.value;
        }
        if (obj.GetComponent<Toggle>() is Toggle toggle)
        {
            return obj.name + ": " + (toggle.isOn ? "on" : "off");
        }
        if (obj.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
        {
            return obj.name + ": " + dropdown.options.ElementAtOrDefault(dropdown.value) + " of " + string.Join(", ", dropdown.options);
        }
        return obj.GetComponent<Button>() != null ? "(" + obj.name + ")" : null;
    }

    /// <summary>
    /// Children come in the order they were parented, which for everything built here is creation
    /// order.
    /// </summary>
    static IEnumerable<GameObject> Children(GameObject obj)
    {
        return Enumerable.Range(0, obj.transform.childCount).Select(index => obj.transform.GetChild(index).gameObject);
    }

    /// <summary>
    /// Walks from the object itself up to its root; with no group on the way it yields nothing, so
    /// an All over it is true.
    /// </summary>
    static IEnumerable<CanvasGroup> Groups(GameObject obj)
    {
        for (Transform node = obj.transform; node != null; node = node.parent)
        {
            if (node.GetComponent<CanvasGroup>() is CanvasGroup group)
            {
                yield return group;
            }
        }
    }

    // A control takes input only while every canvas group above it is interactable and blocks raycasts.
    static bool Takes(Component control)
    {
        return Groups(control.gameObject).All(group => group.interactable && group.blocksRaycasts);
    }

    static void Use(Component control, Action use)
    {
        if (control != null && Takes(control))
        {
            use();
        }
    }

    /// <summary>
    /// The root's name is left out, so Play under Main under Canvas is Main/Play and a root object
    /// is just its own name.
    /// </summary>
    static string Path(GameObject obj)
    {
        string path = obj.name;
        for (Transform node = obj.transform.parent; node != null && node.parent != null; node = node.parent)
        {
            path = node.name + "/" + path;
        }
        return path;
    }

    // The objects of that name, or ending in that path, that hold a T.
    static IEnumerable<T> Find<T>(string path) where T : Component
    {
        // Both sides get a leading slash so only whole names match: Play matches Main/Play but not
        // Replay.
        return Engine.Scene.Where(obj => ("/" + Path(obj)).EndsWith("/" + path)).Select(obj => obj.GetComponent<T>()).Where(found => found != null);
    }

    // Of several controls of one name, the one that takes input.
    static T Pick<T>(string path) where T : Component
    {
        // OrderBy is stable and false sorts first, so the first match that takes input wins, else
        // the first match: "press Back" picks the Back of whichever of Settings or HowtoPlay is
        // open.
        return Find<T>(path).OrderBy(control => !Takes(control)).FirstOrDefault();
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.parent = parent;
        return obj;
    }

    static AudioSource Sound(string name)
    {
        // Each source sits on a root object of its own, so a played sound is reported under this
        // name.
        return Make(name).AddComponent<AudioSource>();
    }

    static T Text<T>(Component parent, string name, string text = "") where T : TMP_Text, new()
    {
        // Serves both the screen text of the HUD and the world-space text of the info panel, each
        // as a child object of the parent.
        T label = Make(name, parent.transform).AddComponent<T>();
        label.text = text;
        return label;
    }

    static TextMeshProUGUI Label(Component parent, string name, string text = "")
    {
        return Text<TextMeshProUGUI>(parent, name, text);
    }

    static Image Bar(Component parent, string name)
    {
        return Make(name, parent.transform).AddComponent<Image>();
    }

    static void AddButton(Component panel, string name, Action onClick)
    {
        Make(name, panel.transform).AddComponent<Button>().onClick.AddListener(onClick);
    }

    /// <summary>
    /// A hidden panel has alpha 0, which Show skips, and neither takes input nor blocks raycasts,
    /// so Use ignores its controls until a script changes the group.
    /// </summary>
    static CanvasGroup Panel(string name, Component canvas, bool shown)
    {
        CanvasGroup panel = Make(name, canvas.transform).AddComponent<CanvasGroup>();
        panel.alpha = shown ? 1 : 0;
        panel.interactable = panel.blocksRaycasts = shown;
        return panel;
    }

    static Transform MakeCamera()
    {
        // Camera.main looks up the MainCamera tag. The Canvas is a separate root that panels hang
        // under, so its name stays out of their paths.
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        return Make("Canvas").transform;
    }

    /// <summary>
    /// The quality and full-screen values are set before their listeners are added, so filling them
    /// in calls no SettingScript handler.
    /// </summary>
    static void AddSettings(CanvasGroup panel, AudioSource click, Action back)
    {
        SettingScript settings = panel.gameObject.AddComponent<SettingScript>();
        settings.Mixer = Mixer;
        settings.ClickSource = click;
        Make("Volume", panel.transform).AddComponent<Slider>().onValueChanged.AddListener(settings.SetVolume);
        TMP_Dropdown quality = Make("Quality", panel.transform).AddComponent<TMP_Dropdown>();
        quality.AddOptions(new List<string> { "Low", "Medium", "High" });
        quality.value = QualitySettings.GetQualityLevel();
        quality.onValueChanged.AddListener(settings.QualitySet);
        Toggle fullScreen = Make("FullScreen", panel.transform).AddComponent<Toggle>();
        fullScreen.isOn = Screen.fullScreen;
        fullScreen.onValueChanged.AddListener(settings.SetFullScreen);
        settings.ResDropDown = Make("Resolution", panel.transform).AddComponent<TMP_Dropdown>();
        settings.ResDropDown.onValueChanged.AddListener(settings.SetResolution);
        AddButton(panel, "Back", back);
    }

    static void MenuScene()
    {
        Transform canvas = MakeCamera();
        Make("Globe").AddComponent<MenuRotation>();
        MenuScript menu = Make("Menu").AddComponent<MenuScript>();
        menu.MusicSource = Sound("MenuMusic");
        menu.ClickSource = Sound("ClickSource");
        menu.Main = Panel("Main", canvas, true);
        menu.Settings = Panel("Settings", canvas, false);
        menu.HowtoPlay = Panel("HowtoPlay", canvas, false);
        AddButton(menu.Main, "Play", menu.PlayGame);
        AddButton(menu.Main, "Settings", menu.SettingsMenu);
        AddButton(menu.Main, "How to Play", menu.HowToPlay);
        AddButton(menu.Main, "Quit", menu.QuitGame);
        AddSettings(menu.Settings, menu.ClickSource, menu.BackToMenu);
        Label(menu.HowtoPlay, "Rules", "Disasters strike the continents. Click one to see it, then click its panel to repair it with the continent's resources. Keep population, temperature and ozone in bounds.");
        AddButton(menu.HowtoPlay, "Back", menu.BackToMenu);
    }

    /// <summary>
    /// Objects are created in this order, which is also the order in which Engine calls their
    /// scripts' Start and Update.
    /// </summary>
    static void GameScene()
    {
        Transform canvas = MakeCamera();
        Make("Background", null, "BG");
        CanvasGroup hud = Panel("HUD", canvas, true);
        CanvasGroup lose = Panel("GameOver", canvas, false);

        PlanetHealth health = Make("WorldAnchor").AddComponent<PlanetHealth>();
        health.HUD = hud;
        health.LooseCanvas = lose;
        health.LoooseSource = Sound("LoseSource");
        health.interval = 1;
        health.PopDelta = 1000000;
        health.TempDelta = 0.01f;
        health.OzoneDelta = 0.001f;
        health.PopText = Label(hud, "Population");
        health.PopBar = Bar(hud, "PopulationBar");
        health.TempText = Label(hud, "Temperature");
        health.TempBar = Bar(hud, "TemperatureBar");
        health.OzoneText = Label(hud, "Ozone");
        health.OzoneBar = Bar(hud, "OzoneBar");
        health.timerScript = Make("Timer").AddComponent<Timer>();
        health.timerScript.TimerDisplay = Label(hud, "Calendar");
        health.time = Label(lose, "Time");
        health.endPop = Label(lose, "Population");
        health.endTemp = Label(lose, "Temperature");
        health.endOzone = Label(lose, "Ozone");
        Sound("RepairSource");

        GameObject planet = Make("Planet", null, "Planet");
        planet.AddComponent<SphereRotation>();
        EventManager manager = Make("EventManager").AddComponent<EventManager>();
        // Each continent is tagged Continent and parented to the planet, so its path starts with
        // its own name, and it gets three spawn nodes.
        manager.Continents = new[] { "Africa", "Antarctica", "Asia", "Australia", "Europe", "North America", "South America" }.Select(name => AddContinent(name, planet)).ToArray();
        manager.EventSpawnTime = 6;
        manager.Description = Label(hud, "News");
        manager.MusicSource = Sound("GameMusic");
        manager.SoundSource = Sound("AlarmSource");
        manager.planet = health;
        GameObject panel = InfoPanel();
        manager.Events = new[]
        {
            Kind("Flood", "A flood hits", "Rivers burst their banks.", 400, panel, new[] { 25000000, 1.015f, 0, 1, 0, 1 }),
            Kind("Wildfire", "Wildfires rage in", "Forests burn and smoke rises.", 500, panel, new[] { 15000000, 1.01f, 0.03f, 1.01f, 0.002f, 1 }),
            Kind("Volcano", "A volcano erupts in", "Ash blots out the sun.", 600, panel, new[] { 20000000, 1, -0.04f, 1.01f, 0.003f, 1 }),
            Kind("Smog", "Smog chokes", "Factories pour out gases.", 300, panel, new[] { 0, 1, 0.02f, 1.01f, 0.003f, 1.01f })
        };

        ContinentUIManager continentPanel = Make("ContinentUI").AddComponent<ContinentUIManager>();
        continentPanel.ContinentName = Label(hud, "Continent");
        continentPanel.ResourceBar = Bar(hud, "ResourceBar");
        continentPanel.ResourceText = Label(hud, "Resources", "Resources");

        PauseScript pause = Make("Pause").AddComponent<PauseScript>();
        pause.MainPause = Panel("MainPause", canvas, false);
        pause.PauseSettings = Panel("PauseSettings", canvas, false);
        AddButton(pause.MainPause, "Resume", pause.Resume);
        AddButton(pause.MainPause, "Settings", pause.ShowPauseSettings);
        AddButton(pause.MainPause, "Menu", pause.ReturnToMenu);
        // This scene has no menu click source, so the pause settings get one of their own.
        AddSettings(pause.PauseSettings, Sound("ClickSource"), pause.BackToPause);
        AddButton(lose, "Menu", pause.ReturnToMenu);
    }

    static Continent AddContinent(string name, GameObject planet)
    {
        Continent continent = Make(name, planet.transform, "Continent").AddComponent<Continent>();
        continent.MaxEvents = 2;
        // Range(1, 3) counts 1, 2 and 3, naming the nodes Node 1 to Node 3.
        continent.SpawnNodes = Enumerable.Range(1, 3).Select(node => Make("Node " + node, continent.transform).AddComponent<SpawnNodes>().gameObject).ToList();
        return continent;
    }

    static GameObject InfoPanel()
    {
        GameObject panel = Make("InfoPanel", null, "EventInfo");
        // Marking only the root is enough: Engine.Scene checks each object's root, so the text
        // children added below stay out with it.
        Engine.Prefab(panel);
        EventInfo info = panel.AddComponent<EventInfo>();
        panel.AddComponent<LookAtCamera>();
        info.EventText = Text<TextMeshPro>(info, "Description");
        info.ResourceText = Text<TextMeshPro>(info, "Cost");
        info.PopText = Text<TextMeshPro>(info, "Population");
        info.TempText = Text<TextMeshPro>(info, "Temperature");
        info.OzoneText = Text<TextMeshPro>(info, "Ozone");
        return panel;
    }

    // Impacts: population, its mod, temperature, its mod, ozone, its mod.
    static Event Kind(string name, string desc, string infoDesc, float cost, GameObject panel, float[] impacts)
    {
        // Each kind is a prefab tagged Event and stays out of the scene until copied. A copy is
        // named after the kind with (Clone), the name its sound and its event path show.
        GameObject prefab = Make(name, null, "Event");
        Engine.Prefab(prefab);
        prefab.AddComponent<AudioSource>();
        Event kind = prefab.AddComponent<Event>();
        kind.EventName = name;
        kind.EventDesc = desc;
        kind.EventInfoDesc = infoDesc;
        kind.RepairCost = cost;
        kind.textPlane = panel;
        // InfoPoint is a child of the prefab, so Instantiate points a copy's InfoPoint at that
        // copy's own child.
        kind.InfoPoint = Make("InfoPoint", prefab.transform).transform;
        kind.PopImpact = impacts[0];
        kind.PopMod = impacts[1];
        kind.TempImpact = impacts[2];
        kind.TempMod = impacts[3];
        kind.OzoneImpact = impacts[4];
        kind.OzoneMod = impacts[5];
        return kind;
    }
}
