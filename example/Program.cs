// The start: a console program that plays the engine's part for the game's scripts. It builds the
// level and the booster shop, runs frames of 0.02 s and carries out the commands read from standard
// input, one a line, then prints what a player would see and what the game stored.
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// One simulated frame in seconds. "wait" divides by it, so "wait 30" runs Math.Round(30 /
    /// 0.02) = 1500 frames, and each Step advances Time.deltaTime and coroutines by it.
    /// </summary>
    const float Frame = 0.02f;
    /// <summary>
    /// Objects already sent Start in the current scene; Load empties it so a new scene starts
    /// afresh.
    /// </summary>
    static readonly HashSet<GameObject> started = new();
    /// <summary>
    /// Name of the scene last built; SwitchScene compares Application.loadedLevelName with it to
    /// notice a scene change a script asked for.
    /// </summary>
    static string scene = "";

    public static void Main()
    {
        // Makes the formats in State, such as {hud.mytime:0.00}, print with '.' on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
    }

    /// <summary>Carries out one command and returns what the player sees and what the game stored.</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so runs of spaces collapse and rest rejoins the words with
        // single spaces; an empty line has no first word and falls to the default case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var rest = string.Join(' ', words.Skip(1));
        switch (words.FirstOrDefault())
        {
            case "set" when words.Length > 2:
                var value = string.Join(' ', words.Skip(2));
                // Int is tried first, then float only when the text holds a '.', else string: "set
                // coins 4" stores int 4, while "1.0" fails the int parse and is stored as float
                // 1.0.
                if (int.TryParse(value, out var number))
                    PlayerPrefs.SetInt(words[1], number);
                else if (value.Contains('.') && float.TryParse(value, CultureInfo.InvariantCulture, out var real))
                    PlayerPrefs.SetFloat(words[1], real);
                else
                    PlayerPrefs.SetString(words[1], value);
                break;
            // One frame runs at once, so every script has had Start and one Update before the
            // state is printed.
            case "load" when rest != "":
                Load(rest);
                Step();
                break;
            case "wait" when float.TryParse(rest, CultureInfo.InvariantCulture, out var seconds):
                // Zero or negative time runs no frame; "wait 2.9" runs 145 frames.
                for (int n = (int)Math.Round(seconds / Frame); n > 0; n--)
                    Step();
                break;
            case "click":
                if (Find(rest) is not { } button)
                    return "no object " + rest;
                Input.mousePosition = button.transform.position;
                // The button is down for exactly one frame at the object's position, and released
                // before the next command.
                Input.leftButtonDown = true;
                Step();
                Input.leftButtonDown = false;
                break;
            case "touch" when words[^1] is "began" or "ended":
                // The last word is the phase and the words between are the name, so "touch
                // break-reverse normal began" names "break-reverse normal".
                var name = string.Join(' ', words[1..^1]);
                if (Find(name) is not { } pedal)
                    return "no object " + name;
                var at = pedal.transform.position;
                Input.touches = new[] { new Touch { position = new Vector2(at.x, at.y), phase = words[^1] == "began" ? TouchPhase.Began : TouchPhase.Ended } };
                Step();
                Input.touches = new Touch[0];
                break;
            case "enter":
                if (Find(rest)?.GetComponent<Collider>() is not { } collider || Find<waterscript>() is not { } water)
                    return "no collider " + rest + " or no water";
                // Fakes the named object entering the water; Find ignores activity, so an inactive
                // vehicle works too.
                water.gameObject.SendMessage("OnTriggerEnter", collider);
                Step();
                break;
            case "call" when words.Length > 2:
                // A final float is the argument and the word before it the method. "call HUD
                // WaitAndExecuteFunction 3" gives method index 2, target "HUD" and argument 3.
                var given = float.TryParse(words[^1], CultureInfo.InvariantCulture, out var argument);
                var method = given ? words.Length - 2 : words.Length - 1;
                var target = string.Join(' ', words[1..method]);
                if (Find(target) is not { } receiver)
                    return "no object " + target;
                receiver.SendMessage(words[method], given ? argument : null);
                // No frame runs, but a scene the called method asked for loads at once.
                SwitchScene();
                break;
            default:
                return "cannot read: " + line;
        }
        return State();
    }

    /// <summary>
    /// Both lookups return the first match in scene order, or null, and include inactive objects.
    /// </summary>
    public static GameObject Find(string name) => GameObject.scene.FirstOrDefault(g => g.name == name);
    public static T Find<T>() where T : Component => GameObject.scene.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>One frame: Start once for each new script, then Update, then coroutines; then the scene that LoadLevel named.</summary>
    static void Step()
    {
        Time.deltaTime = Frame;
        // The list is taken once, so objects activated during the frame wait for the next. An
        // inactive object gets Start on its first active frame.
        var live = GameObject.scene.Where(g => g.activeInHierarchy && g.GetComponent<MonoBehaviour>() != null).ToList();
        // HashSet.Add is true only for a new object, so this both picks and records the scripts
        // still owed Start.
        foreach (var g in live.Where(started.Add))
            g.SendMessage("Start");
        foreach (var g in live)
            g.SendMessage("Update");
        foreach (var g in live)
            g.GetComponent<MonoBehaviour>().AdvanceCoroutines(Frame);
        // A scene asked for during the frame replaces this one only after all of this frame's
        // scripts have run.
        SwitchScene();
    }

    static void SwitchScene()
    {
        if (Application.loadedLevelName != scene)
            Load(Application.loadedLevelName);
    }

    /// <summary>The old scene's objects are gone; a scene that is not here stands empty.</summary>
    static void Load(string name)
    {
        GameObject.scene.Clear();
        started.Clear();
        // Setting both names keeps SwitchScene from loading again; any other name, such as "Game
        // Over", leaves the scene empty.
        Application.loadedLevelName = scene = name;
        if (name == "Level")
            BuildLevel();
        if (name == "Booster Shop")
            BuildShop();
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool collider = false)
    {
        var made = new GameObject(name) { tag = tag };
        // The x grows by two with each object in the scene, so every object made has its own
        // position to click or touch.
        made.transform.position = new Vector3(GameObject.scene.Count * 2, 0, 0);
        made.transform.parent = parent?.transform;
        if (collider)
            made.AddComponent<Collider>();
        return made;
    }

    static void BuildLevel()
    {
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        // The money text updates before the HUD, so that the HUD's endings store Earning 0 last.
        var money = Make("money");
        money.AddComponent<moneytext>().money = money.AddComponent<TextMesh>();
        var hudObject = Make("HUD");
        var hud = hudObject.AddComponent<HudCameraScript>();
        hud.mytime = 180;
        GameObject Vehicle(int i)
        {
            // Vehicles are tagged "car", carry colliders and sit under the HUD, inactive until a
            // script turns one on.
            var vehicle = Make("Vehicle" + i, hudObject, "car", true);
            vehicle.SetActive(false);
            return vehicle;
        }
        hud.Vehicle1 = Vehicle(1);
        hud.Vehicle2 = Vehicle(2);
        hud.Vehicle3 = Vehicle(3);
        hud.Vehicle4 = Vehicle(4);
        Make("race", hudObject, collider: true);
        Make("break-reverse normal", hudObject, collider: true);
        var battery = Make("battery bar");
        // This width is a full battery; the tests compare the refilled bar against exactly this
        // value.
        battery.transform.localScale = new Vector3(0.5229497f, 1, 1);
        battery.AddComponent<lowbattery>();
        Make("water", collider: true).AddComponent<waterscript>();
    }

    static void BuildShop()
    {
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        var shopObject = Make("shop");
        shopObject.AddComponent<AudioSource>();
        var shop = shopObject.AddComponent<powerupscript>();
        shop.adio = new AudioClip { name = "click" };
        shop.audiobought = new AudioClip { name = "bought" };
        shop.power1 = Make("2x-01", collider: true);
        shop.power2 = Make("3x-01", collider: true);
        shop.power3 = Make("4x-01", collider: true);
        Make("back-01", collider: true);
        shop.dialog = Make("dialog");
        Make("Ok Button", shop.dialog, collider: true);
        shop.moneydisplay = Make("money").AddComponent<TextMesh>();
    }

    static string State()
    {
        var shown = new StringBuilder($"scene: {scene}\nstored:");
        foreach (var pref in PlayerPrefs.values)
            shown.Append($" {pref.Key}={pref.Value}");
        shown.Append("\nactive:");
        foreach (var g in GameObject.scene.Where(g => g.activeInHierarchy))
            shown.Append($" [{g.name}]");
        if (Find<TextMesh>() is { } text)
            shown.Append($"\nmoney shown: {text.text}");
        if (Find<AudioSource>() is { } audio)
            shown.Append("\nsounds played: " + string.Join(' ', audio.played.Select(clip => clip.name)));
        if (Find<HudCameraScript>() is { } hud)
            shown.Append($"\ntime left: {hud.mytime:0.00} s, time bar: {hud.timeBarValue:0.0000}, earning: {hud.earning}, vehicle: {hud.Vehicle?.name}");
        if (Find<lowbattery>() is { } battery)
            shown.Append($"\nbattery bar: {battery.transform.localScale.x:0.0000}");
        if (Ads.instance.bannerHidden)
            shown.Append("\nbanner ad hidden");
        return shown.ToString();
    }
}
