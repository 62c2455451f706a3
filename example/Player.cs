/*
 * Runs a scripted play session from standard input. Main loads the starting level, then passes
 * each typed line to Do. Do applies the line as one change to the engine's static state (input,
 * time flags, prefs, CarMain flags), runs one or more 0.1 s frames, and returns a one-line report.
 * Load empties the shared GameObject.scene, builds the level's objects, fills CarMain's asset
 * fields by reflection, and sends Awake then Start. Frame advances Time.time, sends Update,
 * resumes due coroutines, records OnGUI drawing, clears the one-frame input, and then carries out
 * any level load the frame requested.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// Plays the Unity player's part for a level: builds its scene, sends the engine's messages each frame,
/// and carries out level loads and quit, from lines the user types.
public class Player
{
    public CarMain main;
    public AdNetwork ads;
    /// <summary>
    /// Name of the level loaded by Load. Do sets it to null before its frames run, so Report names
    /// a load only when one happened during that step.
    /// </summary>
    public string loaded;

    /// A new run: saved prefs, time and the device's state start afresh.
    public Player()
    {
        // These engine classes are static and outlive a Player, so several players in one process,
        // as in tests, would otherwise share prefs, time, tilt, axes and the quit flag.
        PlayerPrefs.DeleteAll();
        Time.time = 0;
        Input.acceleration = Vector3.zero;
        Input.axes.Clear();
        Application.quit = false;
    }

    public static void Main(string[] args)
    {
        Player player = new Player();
        // The first argument is a level name such as "Level4", or Level1 when there is none.
        player.Load(Index(args.Length > 0 ? args[0] : "Level1"));
        string line;
        // Console.ReadLine gives null at end of input. Application.quit is set during a frame by
        // Application.Quit.
        while (!Application.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(player.Do(line));
    }

    /// LevelN has index N; Menu is 0.
    static int Index(string levelName)
    {
        // For example, "Level12".Substring(5) is "12", giving index 12. Any other name that is not
        // "Menu" and lacks a number after five characters makes int.Parse throw.
        return levelName == "Menu" ? 0 : int.Parse(levelName.Substring(5));
    }

    /// Builds level N as its scene would (0, the Menu, is empty here), then Awake and Start.
    public void Load(int level)
    {
        // The loop walks a copy because Destroy removes each object from the scene list, and
        // changing a List while enumerating it would throw.
        foreach (GameObject go in GameObject.scene.ToArray())
            UnityEngine.Object.Destroy(go);
        Application.loadedLevel = level;
        Application.loadedLevelName = level == 0 ? "Menu" : "Level" + level;
        loaded = Application.loadedLevelName;
        // Menu leaves main null, so Report skips the car section, and commands that use main throw
        // and are reported as skipped.
        main = null;
        if (level == 0)
            return;
        ads = new GameObject("admob").AddComponent<AdNetwork>();
        main = new GameObject("CarMain").AddComponent<CarMain>();
        main.gameObject.AddComponent<CarTelemetry>();
        main.gameObject.AddComponent<AudioSource>();
        // The names given here are what GUI.drawn records and Report prints. For example, a
        // Texture2D[] field btn_accelerator gets textures "btn_accelerator0" (released) and
        // "btn_accelerator1".
        foreach (FieldInfo f in typeof(CarMain).GetFields())
        {
            if (f.FieldType == typeof(GUIStyle))
                f.SetValue(main, new GUIStyle { name = f.Name });
            else if (f.FieldType == typeof(Texture) || f.FieldType == typeof(AudioClip) || f.FieldType == typeof(GUISkin))
            {
                UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
                asset.name = f.Name;
                f.SetValue(main, asset);
            }
            else if (f.FieldType == typeof(Texture2D[]))
                f.SetValue(main, new[] { new Texture2D { name = f.Name + "0" }, new Texture2D { name = f.Name + "1" } });
        }
        // pixelInset counts from the bottom left of the 1024-wide screen. The accelerator spans x
        // 874–1024 and the brake x 0–150, both with y 0–150, so a touch at (950, 70) or (50, 70)
        // hits one of them.
        main.accelerator = Pedal("accelerator", new Rect(874, 0, 150, 150), main.btn_accelerator[0]);
        main.brake = Pedal("brake", new Rect(0, 0, 150, 150), main.btn_brake[0]);
        main.arrow = new GameObject("arrow");
        main.Cars = new CarControl[2];
        for (int i = 0; i < main.Cars.Length; i++)
        {
            GameObject car = new GameObject("Car" + i);
            main.Cars[i] = car.AddComponent<CarControl>();
            car.AddComponent<CarSettings>();
            car.AddComponent<CarCameras>().CameraLookAtPoint = car.transform;
            car.AddComponent<CarSound>();
            car.AddComponent<Rigidbody>();
            car.AddComponent<Collision_counter>();
        }
        main.MainCamera = new GameObject("Main Camera").AddComponent<CameraControl>();
        main.s = "Park the car in the marked bay";
        main.threestartime = 30;
        main.twostartime = 60;
        // Every object receives Awake before any receives Start.
        Send("Awake");
        Send("Start");
    }

    static GUITexture Pedal(string name, Rect pixelInset, Texture texture)
    {
        GUITexture pedal = new GameObject(name).AddComponent<GUITexture>();
        pedal.pixelInset = pixelInset;
        pedal.texture = texture;
        return pedal;
    }

    static void Send(string message)
    {
        // Send walks a copy and skips destroyed objects, because a handler may destroy objects
        // while the message is being sent.
        foreach (GameObject go in GameObject.scene.ToArray())
            if (go)
                go.SendMessage(message);
    }

    /// Carries out one input line, then prints what the frames it took showed.
    public string Do(string line)
    {
        // An empty line or a missing argument throws IndexOutOfRangeException, and an unknown word
        // throws FormatException. Both reach the catch and run no frame.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        try
        {
            switch (w[0])
            {
                // "wait 2.5" runs 25 frames. "wait 0.04" rounds to 0 frames and only reports.
                case "wait": frames = (int)Math.Round(Number(w[1]) * 10); break;
                case "tap": GUI.tap = new Vector2(Number(w[1]), Number(w[2])); break;
                case "touch":
                    // The phase name is matched case-insensitively. Touches, key and tap last one
                    // frame, but tilt and axes stay until changed.
                    Input.touches = new[] { new Touch { phase = Enum.Parse<TouchPhase>(w[1], true), position = new Vector2(Number(w[2]), Number(w[3])) } };
                    break;
                case "tilt": Input.acceleration.x = Number(w[1]); break;
                case "jump": Input.axes["Jump"] = Number(w[1]); break;
                case "velocity": main.getSelectedCar().rigidbody.velocity = new Vector3(Number(w[1]), Number(w[2]), Number(w[3])); break;
                case "key": Input.keyDown = Enum.Parse<KeyCode>(w[1], true); break;
                case "hit": main.getSelectedCar().gameObject.SendMessage("OnCollisionEnter", new Collision()); break;
                case "success": CarMain.missionsuccess = true; break;
                case "fail": CarMain.missionfailed = true; break;
                case "pref": PlayerPrefs.SetInt(w[1], int.Parse(w[2])); break;
                case "car": main.SelectCar(main.Cars[int.Parse(w[1])]); break;
                default: throw new FormatException();
            }
        }
        catch (Exception)
        {
            return "cannot read, skipped: " + line;
        }
        loaded = null;
        // A quit stops the remaining frames of a wait.
        for (int i = 0; i < frames && !Application.quit; i++)
            Frame();
        return Report();
    }

    /// One frame of 0.1 s: Update, due coroutines, OnGUI, then a level load the frame asked for.
    void Frame()
    {
        // With timeScale 0 the clock stands still, so coroutines waiting on Time.time stay parked.
        Time.time += 0.1f * Time.timeScale;
        Send("Update");
        MonoBehaviour.ResumeDue();
        // Clearing just before OnGUI makes the report show only this frame's drawing.
        GUI.drawn.Clear();
        Send("OnGUI");
        Input.touches = new Touch[0];
        Input.keyDown = KeyCode.None;
        GUI.tap = null;
        object next = Application.levelToLoad;
        // levelToLoad is cleared before Load, so Awake or Start of the new level can request
        // another load for the next frame.
        Application.levelToLoad = null;
        if (next != null)
            Load(next is int index ? index : Index((string)next));
    }

    public string Report()
    {
        // For example: "Level1 time 2.6 timeScale 1 | missionhint, ...". The invariant culture
        // keeps the decimal point whatever the machine's locale.
        string report = string.Format(CultureInfo.InvariantCulture, "{0} time {1:0.0} timeScale {2} | {3}",
            Application.loadedLevelName, Time.time, Time.timeScale, string.Join(", ", GUI.drawn));
        if (main)
        {
            CarControl car = main.getSelectedCar();
            report += string.Format(CultureInfo.InvariantCulture,
                " | gear {0} motor {1} brake {2} steer {3} handbrake {4} | pedals {5} {6} | LastLevel {7} | collisions {8} | interstitials {9} requested {10} shown | sounds {11}",
                car.getGear(), car.motorInput, car.brakeInput, car.steerInput, car.handbrakeInput, main.accelerator.texture.name,
                main.brake.texture.name, PlayerPrefs.GetInt("LastLevel"), Collision_counter.collidecounter, ads.requested, ads.shown,
                main.audio.played.Count);
        }
        return report + (loaded != null ? " | loaded " + loaded : "") + (Application.quit ? " | quit" : "");
    }

    static float Number(string text)
    {
        // Bad text throws FormatException, which Do's catch reports.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
