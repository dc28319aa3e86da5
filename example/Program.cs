// The engine's part, on the stand-ins of stubs/: builds the menu (scene 0) and the game scene (1, the
// tutorial, and 2, the game) in code from src/'s scripts, and plays frames from commands typed one a
// line (see README.md). Scenes are engine files and are not written; sprites are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one game from typed lines. Command sets input, presses a button or steps frames, and
/// FollowRequests loads or quits as the frame asked. State then prints a report and collects the
/// sounds. Load rebuilds every field below on each game load, and State and the tests read those
/// fields.
/// </summary>
public class Example
{
    /// <summary>
    /// One frame lasts 1/60 s, so "run 60" advances Time.time by one second; the tests count their
    /// seconds this way.
    /// </summary>
    public const float FrameTime = 1f / 60;

    /// <summary>
    /// Maps typed words to the spellings Input.GetKey looks up. "ctrl" becomes "left ctrl", the
    /// name that GetKey(KeyCode.LeftControl) checks, and the other words pass through unchanged.
    /// </summary>
    private static readonly Dictionary<string, string> KeyNames = new Dictionary<string, string>
    {
        ["w"] = "w", ["a"] = "a", ["s"] = "s", ["d"] = "d", ["r"] = "r", ["ctrl"] = "left ctrl", ["escape"] = "escape",
    };

    /// <summary>
    /// Each word calls one SwitchScene method on the current switcher. The scene change it asks for
    /// only happens in the FollowRequests call after it.
    /// </summary>
    private static readonly Dictionary<string, Action<SwitchScene>> Buttons = new Dictionary<string, Action<SwitchScene>>
    {
        ["start"] = s => s.StartGame(), ["tutorial"] = s => s.StartGameTutorial(),
        ["menu"] = s => s.ReturnToMenu(), ["quit"] = s => s.QuitGame(),
    };

    /// <summary>
    /// Every part shares these sprites. Part pairs them by index with the thresholds 100, 60 and
    /// 30, so index 0, "whole", is the first sprite of a new part.
    /// </summary>
    private static readonly Sprite[] PartSprites =
    {
        new Sprite("whole", new Vector2(1, 1)), new Sprite("cracked", new Vector2(1, 1)), new Sprite("wrecked", new Vector2(1, 1)),
    };

    /// <summary>
    /// The loaded build index: 0 for the menu, 1 for the tutorial, 2 for the game.
    /// </summary>
    public int scene;
    /// <summary>
    /// Copied from Application.quitRequested after each frame or button. Once it is set, Main reads
    /// no more lines.
    /// </summary>
    public bool quit;
    /// <summary>The sounds started before the last print.</summary>
    public List<string> sounds = new List<string>();
    public SwitchScene switcher;
    public PlayerBehaviour player;
    public Rigidbody2D body;
    public PressureBehaviour room;
    /// <summary>The leak, the light and the pressure regulator.</summary>
    public Repairable[] parts;
    public Light lamp;
    public StudioEventEmitter leakSound;
    /// <summary>Health, oxygen and pressure.</summary>
    public Image[] bars;
    public MonsterEven ship;
    public Transform backgroundCamera, flyBy, background;

    public static void Main()
    {
        // The invariant culture makes mouse coordinates parse with "." and State print with ".",
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Example example = new Example();
        string line;
        // Stops at the end of input or once a command has quit. Each reply carries its own line
        // ends.
        while (!example.quit && (line = Console.ReadLine()) != null)
            Console.Write(example.Command(line));
    }

    public Example()
    {
        // Input, quit and sound records are static, so a new Example clears whatever an earlier
        // one left behind before it loads the menu.
        Input.keys.Clear();
        Array.Clear(Input.mouseButtons);
        Application.quitRequested = false;
        RuntimeManager.started.Clear();
        Load(0);
    }

    /// <summary>Carries out one typed line and returns what it prints.</summary>
    public string Command(string line)
    {
        // Empty entries are dropped, so repeated spaces are harmless. A blank line gives no first
        // word, which reaches case null and prints nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string[] rest = words.Skip(1).ToArray();
        switch (words.FirstOrDefault())
        {
            case null:
                return "";
            // Replaces the whole held set, so "keys" alone releases every key. One unknown name
            // fails the guard and falls to default, which leaves the keys unchanged.
            case "keys" when rest.All(KeyNames.ContainsKey):
                Input.keys.Clear();
                Input.keys.UnionWith(rest.Select(k => KeyNames[k]));
                return "";
            // Needs x and y in screen pixels, then only "left" or "right". A button stays held
            // only while it is named, so "mouse 400 300" releases both.
            case "mouse" when rest.Length >= 2 && float.TryParse(rest[0], out float x) && float.TryParse(rest[1], out float y)
                              && rest.Skip(2).All(b => b == "left" || b == "right"):
                Input.mousePosition = new Vector3(x, y, 0);
                Input.mouseButtons[0] = rest.Contains("left");
                Input.mouseButtons[1] = rest.Contains("right");
                return "";
            // The count must be a non-negative integer. "run 0" steps nothing and only prints the
            // state.
            case "run" when rest.Length == 1 && int.TryParse(rest[0], out int frames) && frames >= 0:
                if (scene == 0)
                    return "menu: waits for a button\n";
                // Stops early once a frame loads the menu or quits, so no frames run in the menu.
                // A load of scene 1 or 2 keeps stepping in the fresh scene.
                for (int i = 0; i < frames && scene != 0 && !quit; i++)
                {
                    Engine.Step(FrameTime);
                    // Requests are followed between frames, so the frame that asked finishes
                    // first.
                    FollowRequests();
                }
                // After a quit only "quit" is printed, because the scene may no longer be
                // readable.
                return quit ? "quit\n" : State();
            case "button" when rest.Length == 1 && Buttons.ContainsKey(rest[0]):
                // The switcher exists in both the menu and the game. FollowRequests then performs
                // the load at once, but the new scripts only Start on the next run.
                Buttons[rest[0]](switcher);
                FollowRequests();
                return quit ? "quit\n" : State();
            default:
                // A line that matches no case changes nothing.
                return $"cannot read: {line}\n";
        }
    }

    /// <summary>Quits, or loads the scene asked for, as the engine does after the frame that asked.</summary>
    private void FollowRequests()
    {
        // Quitting wins: a frame that asks both to quit and to load quits without loading.
        quit = Application.quitRequested;
        if (!quit && SceneManager.requested >= 0)
            Load(SceneManager.requested);
        // Cleared even on quit, so one request is never loaded twice.
        SceneManager.requested = -1;
    }

    private void Load(int index)
    {
        // Destroying every live object first means each load starts fresh scripts and objects.
        // Start runs for them on the first Engine.Step after this.
        Engine.Clear();
        scene = index;
        if (index == 0)
        {
            switcher = Make("Menu").AddComponent<SwitchScene>();
            return;
        }

        // AddComponent runs a script's Awake at once, so the order of these calls is the order of
        // Awake. Start waits for the first frame.
        GameObject managers = Make("Managers");
        managers.AddComponent<RepairableManager>();
        managers.AddComponent<PhysicsManager>();
        // Made before the background camera, so Camera.main, which returns the first live camera
        // in creation order, is this one.
        Make("Main Camera", new Vector3(0, 0, -10)).AddComponent<Camera>();

        GameObject playerObject = Make("Player");
        player = playerObject.AddComponent<PlayerBehaviour>();
        playerObject.AddComponent<StudioEventEmitter>();
        // A parent does not move its children, so the Body's own position is the player's place
        // that State reports.
        GameObject bodyObject = Make("Body", new Vector3(0, 0, 0), playerObject);
        body = bodyObject.AddComponent<Rigidbody2D>();
        body.mass = 10;
        bodyObject.AddComponent<PhysicsObject>();

        GameObject roomObject = Make("Room");
        room = roomObject.AddComponent<PressureBehaviour>();
        room.player = playerObject;

        // Decay rates of 2, 3 and 1 per second bring the leak, light and regulator to 70, 55 and
        // 85 after 15 s, as the wear test checks.
        Repairable leak = Part("Leak", new Vector3(3, 0, 0), 2, roomObject);
        // The hole sits at the leak and is the leak's affected object. Its emitter is leakSound,
        // whose state and "Volume" State prints.
        GameObject hole = Make("Leak hole", new Vector3(3, 0, 0), leak.gameObject);
        LeakBrokenEffect leakEffect = hole.AddComponent<LeakBrokenEffect>();
        leakEffect.player = playerObject;
        leakEffect.depressurizationRate = 0.3f;
        leakSound = hole.AddComponent<StudioEventEmitter>();
        leak.affected.Add(hole);

        Repairable light = Part("Light", new Vector3(-3, 0, 0), 3, roomObject);
        GameObject lampObject = Make("Lamp", new Vector3(-3, 2, 0), roomObject);
        lamp = lampObject.AddComponent<Light>();
        lamp.intensity = 2;
        // With the lamp at intensity 2, the tests expect level 55 to give 1.5 and level 40 to give
        // 1.0. That is the factor of the last pair whose level is at or above the part's level.
        lampObject.AddComponent<LightBrokenEffect>().repairLevel_lightLevel =
            new List<Vector2> { new Vector2(75, 0.75f), new Vector2(50, 0.5f), new Vector2(25, 0.1f) };
        light.affected.Add(lampObject);

        Repairable regulator = Part("Regulator", new Vector3(0, -3, 0), 1, roomObject);
        regulator.gameObject.AddComponent<PressureRegulatorScript>();
        regulator.gameObject.AddComponent<PressureRegulatorBrokenEffect>();
        // The regulator lists itself as affected, so its broken effect sits on the part's own
        // object.
        regulator.affected.Add(regulator.gameObject);
        parts = new[] { leak, light, regulator };

        ship = Make("Ship").AddComponent<MonsterEven>();
        ship.repairables = parts.Select(p => p.gameObject).ToList();
        ship.collisionRotationRate = 20;
        ship.departureRotationRate = 30;
        ship.velocityDirection = new Vector2(1, 0);
        ship.collisionVelocity = 5;
        ship.departureVelocity = 10;

        // The bars are ordered health, oxygen, pressure. Each bar's script is added to the same
        // object that holds its Image.
        bars = new[] { "Health bar", "Oxygen bar", "Pressure bar" }.Select(n => Make(n).AddComponent<Image>()).ToArray();
        bars[0].gameObject.AddComponent<HealthBarScript>().player = playerObject;
        bars[1].gameObject.AddComponent<OxygenLevelBarScript>().player = playerObject;
        bars[2].gameObject.AddComponent<PressureBarScript>().room = roomObject;

        GameObject cameraObject = Make("Background camera", new Vector3(0, 0, -10));
        Camera camera = cameraObject.AddComponent<Camera>();
        // Moving 0.1 units per frame, the camera reaches x 45 after 450 frames.
        cameraObject.AddComponent<CameraMovement>();
        backgroundCamera = cameraObject.transform;
        GameObject backgroundObject = Make("Background", new Vector3(0, 0, 10));
        // The stars sprite is 20 units wide. After 450 frames the test expects the background at
        // 20 + 22.5: half the camera's 45 plus one sprite width.
        backgroundObject.AddComponent<SpriteRenderer>().sprite = new Sprite("stars", new Vector2(20, 10));
        Parralax parralax = backgroundObject.AddComponent<Parralax>();
        parralax.cam = cameraObject;
        parralax.parralaxEffect = 0.5f;
        background = backgroundObject.transform;
        GameObject flyByObject = Make("Fly-by", new Vector3(5, 2, 0));
        flyByObject.AddComponent<FlyByObjects>().cam = camera;
        flyBy = flyByObject.transform;

        GameObject atmosphere = Make("Atmosphere");
        atmosphere.AddComponent<StudioEventEmitter>();
        atmosphere.AddComponent<AtmosphereScript>();

        // This is the game's own switcher. Button commands and death or Ctrl+R go through it.
        switcher = Make("Switch scene").AddComponent<SwitchScene>();
        switcher.player = playerObject;
    }

    private static GameObject Make(string name, Vector3 position = default, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.position = position;
        // A null parent leaves the object at the root.
        made.transform.SetParent(parent?.transform);
        return made;
    }

    /// <summary>A part at full repair, with its sprite and break sound; its effect is added to affected.</summary>
    private static Repairable Part(string name, Vector3 position, float decayRate, GameObject room)
    {
        // Each part hangs under the room and starts whole.
        GameObject part = Make(name, position, room);
        part.AddComponent<SpriteRenderer>().sprite = PartSprites[0];
        part.AddComponent<StudioEventEmitter>();
        Repairable repairable = part.AddComponent<Repairable>();
        repairable.decayRate = decayRate;
        repairable.repairLevel = 100;
        // Starts empty; the caller adds the objects its break effect acts on.
        repairable.affected = new List<GameObject>();
        repairable.sprites.AddRange(PartSprites);
        // The tests expect levels 70 and 85 to show "whole", 55 "cracked" and 20 "wrecked".
        repairable.thresholds.AddRange(new float[] { 100, 60, 30 });
        return repairable;
    }

    private string State()
    {
        // Copied out and then cleared, so each print lists only the sounds since the previous
        // print; the tests read sounds after each command.
        sounds = RuntimeManager.started.ToList();
        RuntimeManager.started.Clear();
        // Time.time counts every frame since the process began, and loading a scene does not reset
        // it.
        string text = $"scene {scene}, time {Time.time:0.00} s\n";
        if (scene != 0)
        {
            text += $"player: position {Show(body.position)}, velocity {Show(body.velocity)}, "
                    + $"torso {player.transform.GetChild(0).eulerAngles.z:0.0} deg, oxygen {player.oxygen:0.0}, health {player.health:0.0}\n"
                    + $"room pressure {room.pressure:0.000}\n";
            foreach (Repairable part in parts)
                text += $"{part.gameObject.name}: level {part.repairLevel:0.0}, decay {part.decayRate:0.00}/s, "
                        + $"sprite {part.GetComponent<SpriteRenderer>().sprite.name}\n";
            // TryGetValue leaves volume at 0 until the parameter has been set.
            leakSound.parameters.TryGetValue("Volume", out float volume);
            text += $"lamp intensity {lamp.intensity:0.00}; leak sound {(leakSound.IsPlaying() ? "playing" : "stopped")}, volume {volume:0.00}\n"
                    + $"bars: health {bars[0].fillAmount:0.00}, oxygen {bars[1].fillAmount:0.00}, pressure {bars[2].fillAmount:0.00}\n"
                    + $"ship angle {ship.transform.eulerAngles.z:0.0} deg\n"
                    + $"background: camera x {backgroundCamera.position.x:0.00}, fly-by x {flyBy.position.x:0.00}, "
                    + $"background x {background.position.x:0.00}\n";
        }
        return text + $"sounds: {string.Join(", ", sounds)}\n";
    }

    private static string Show(Vector2 v) => $"({v.x:0.00}, {v.y:0.00})";
}
