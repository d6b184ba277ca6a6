// Does the engine's part for the showroom scripts: makes the build's two scenes in code, as the
// editor would set them up (blank placeholders for the art), runs frames, and turns typed lines
// into key presses and UI clicks. See the README for the commands.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Reads commands until standard input ends; a frames line blocks further input until its
    /// frames have run.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Integer division gives 16 ms of sleep per frame, while game time advances a fixed
            // 1/60 s.
            Run(line, 1000 / 60);
        }
    }

    /// <summary>Registers the build's scenes and loads scene 0 at the next frame.</summary>
    public static void Start()
    {
        SceneManager.Register(0, "Showroom", Showroom);
        SceneManager.Register(1, "Loading", Loading);
        // Nothing is built yet: Engine.Frame loads the pending scene at its start, so objects
        // exist only after the first frames command.
        SceneManager.LoadSceneAsync(0);
    }

    public static void Showroom()
    {
        var ui = Make("UI");
        var colorsPane = Make("colorsPane", ui);
        ui.AddComponent<ToggleOnOff>().target = colorsPane;

        var viewer = Make("Viewer").AddComponent<Viewer>();
        // These are materials car 0 to car 7 and rim 0 to rim 7; the truck below takes indexes 3
        // and 4 directly.
        viewer.car_materials = Enumerable.Range(0, 8).Select(i => new Material { name = "car " + i }).ToArray();
        viewer.car_rims_materials = Enumerable.Range(0, 8).Select(i => new Material { name = "rim " + i }).ToArray();
        var turntable = Make("Turntable");
        turntable.AddComponent<RotateOverTime>();
        string[] names = { "Sedan", "PBR", "Sport", "Truck", "ICC", "Motor1", "Police" };
        // Only Sedan starts active; later lines reach vehicles by index (0 Sedan, 1 PBR, 6
        // Police), so reordering the names moves the controllers and lights.
        viewer.objects = names.Select((name, i) => Make(name, turntable, i == 0)).ToArray();
        foreach (GameObject vehicle in viewer.objects)
        {
            bool truck = vehicle.name == "Truck";
            // ?? binds tighter than ?:, so only non-trucks fall back to a new material named after
            // the vehicle when the viewer gives none.
            Paint("Body", vehicle, truck ? viewer.car_materials[3] : viewer.GetMaterialForCar(vehicle.name) ?? new Material { name = vehicle.name });
            Paint("Rims", vehicle, truck ? viewer.car_rims_materials[3] : viewer.GetMaterialForCarRim(vehicle.name) ?? new Material { name = vehicle.name + " rims" });
            if (truck)
            {
                Paint("Trailer", vehicle, viewer.car_materials[4]);
                Paint("TrailerRims", vehicle, viewer.car_rims_materials[4]);
            }
        }
        viewer.colorChassis = Make("colorChassis", colorsPane, false);
        viewer.colorWheels = Make("colorWheels", colorsPane, false);
        viewer.colorChassisText = Label("colorChassisText", colorsPane);
        viewer.colorWheelsText = Label("colorWheelsText", colorsPane);
        viewer.colorsPane = colorsPane;
        viewer.levels = Make("levels", ui, false);
        viewer.lightSpot = Make("Spotlight").AddComponent<Light>();
        viewer.lightSpot.spotAngle = 11;

        GameObject sedan = viewer.objects[0];
        // Wire gives the sedan a child for each light, accessory and transform field of
        // CarController, named after the field.
        Wire(sedan.AddComponent<CarController>(), sedan);
        Make("SteeringWheel", sedan).AddComponent<SteeringWheelController>();
        GameObject pbr = viewer.objects[1];
        Wire(pbr.AddComponent<SkinnedCarController>(), pbr);
        foreach (string side in new[] { "PoliceLightLeft", "PoliceLightRight" })
        {
            var light = Lamp<PoliceCarLights>(side, viewer.objects[6]);
            light.firstEmissionValue = 1;
            light.secondEmissionValue = 0.2f;
        }

        var gdpr = Make("Gdpr").AddComponent<Gdpr>();
        gdpr.personalizedToggle = Make("PersonalizedToggle", gdpr.gameObject).AddComponent<Toggle>();
        gdpr.privacyButton = Make("PrivacyButton", gdpr.gameObject);
        gdpr.panelForGdpr = Make("PanelForGdpr", gdpr.gameObject, false);

        var promote = Make("PromoteGame").AddComponent<PromoteGame>();
        promote.promotedGame = Make("PromotedGame", promote.gameObject, false);

        // Under an inactive root it never gets Awake, Start or Update; its own activeSelf is true,
        // so a clone from the one-argument Instantiate lands at the root already active.
        var brokenGlass = Make("BrokenGlass", Make("Prefabs", null, false)).AddComponent<BrokenGlass>();
        Make("Shards", brokenGlass.gameObject).AddComponent<Animator>();
        var glass = Make("Glass", Make("Window")).AddComponent<Destructible>();
        glass.brokenVersion = brokenGlass;
        glass.gameObject.AddComponent<BrokenGlassDemoController>();
        // The window moves after the glass is made, so the glass follows: world position (0,1,4) +
        // (1,0,0) = (1,1,4), turned 30 degrees about Y, scale (2,2,1).
        glass.transform.parent.localPosition = new Vector3(0, 1, 4);
        glass.transform.localPosition = new Vector3(1, 0, 0);
        glass.transform.localRotation = Quaternion.Euler(0, 30, 0);
        glass.transform.localScale = new Vector3(2, 2, 1);

        var door = Make("GarageDoor");
        door.AddComponent<Animator>();
        door.AddComponent<TriggerAnimator>().animBool = "Open";
    }

    public static void Loading()
    {
        Make("LoadLevel").AddComponent<LoadLevel>().loading = Make("Loading", null, false);
        Make("SceneLoader").AddComponent<bl_SceneLoader>();
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        // The parent setter keeps the world pose, so a child of a parent already moved or scaled
        // would get compensating local values; here each parent is still at the origin when its
        // children are made.
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    static void Paint(string name, GameObject parent, Material material) => Make(name, parent).AddComponent<Renderer>().sharedMaterial = material;

    static Text Label(string name, GameObject parent)
    {
        var text = Make(name, parent).AddComponent<Text>();
        text.text = name;
        text.gameObject.AddComponent<Outline>().effectColor = Color.green;
        return text;
    }

    static T Lamp<T>(string name, GameObject parent) where T : CarLight
    {
        var go = Make(name, parent);
        go.AddComponent<Animator>();
        go.AddComponent<Renderer>().sharedMaterial = new Material { name = name };
        var light = go.AddComponent<T>();
        light.emissiveIntensity = 2;
        return light;
    }

    /// <summary>Fills a car script's part fields as the inspector does: a child for each part.</summary>
    static void Wire(MonoBehaviour car, GameObject vehicle)
    {
        foreach (FieldInfo field in car.GetType().GetFields())
        {
            // Types are compared exactly, so a field declared as a CarLight subclass or as an
            // array is left unset.
            if (field.FieldType == typeof(CarLight))
            {
                field.SetValue(car, Lamp<CarLight>(field.Name, vehicle));
            }
            else if (field.FieldType == typeof(CarAccessory))
            {
                var part = Make(field.Name, vehicle);
                part.AddComponent<Animator>();
                field.SetValue(car, part.AddComponent<CarAccessory>());
            }
            else if (field.FieldType == typeof(Transform))
            {
                Transform part = Make(field.Name, vehicle).transform;
                part.localRotation = field.Name == "drivingWheel" ? Quaternion.identity : Quaternion.Euler(0, -90, 0);
                field.SetValue(car, part);
            }
        }
    }

    /// <summary>Runs one typed line; frames are paced by frameMilliseconds.</summary>
    public static void Run(string line, int frameMilliseconds = 0)
    {
        // A blank line has no words, so command is null and nothing is printed.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        // Zero or negative counts run no frames; frameMilliseconds defaults to 0, so other callers
        // run frames without delay.
        if (command == "frames" && words.Length == 2 && int.TryParse(words[1], out int frames))
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
                Thread.Sleep(frameMilliseconds);
            }
        }
        else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
        {
            // Enum.TryParse is case-sensitive here and also accepts a number.
            Input.Press(key);
        }
        else if (command == "send" && words.Length >= 3)
        {
            GameObject target = GameObject.Find(words[1]);
            // Only active objects are found; words after the method are rejoined with single
            // spaces into one argument, and with none null is passed, so SendMessage looks for
            // parameterless methods.
            if (target) target.SendMessage(words[2], words.Length > 3 ? Argument(string.Join(" ", words.Skip(3))) : null);
            else Console.WriteLine($"No active object named {words[1]}");
        }
        else if (command == "show" && words.Length == 2)
        {
            // Unlike send, this also finds inactive objects, searching depth first from the active
            // scene's roots.
            GameObject target = Find(words[1], SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform));
            if (target) Show(target, "");
            else Console.WriteLine($"No object named {words[1]}");
        }
        else if (command != null)
        {
            Console.WriteLine($"Cannot read \"{line}\": use frames N, key K, send OBJECT METHOD [ARG] or show OBJECT");
        }
    }

    static object Argument(string text)
    {
        // Tried in order: 3 gives int 3, 3.5 or 1e3 gives float 3.5 or 1000, true gives bool, and
        // anything else stays a string.
        if (int.TryParse(text, out int i)) return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (bool.TryParse(text, out bool b)) return b;
        return text;
    }

    static GameObject Find(string name, IEnumerable transforms)
    {
        // Transform enumerates its children, so recursing on t searches one level down; the first
        // name match in pre-order wins.
        foreach (Transform t in transforms)
        {
            GameObject found = t.name == name ? t.gameObject : Find(name, t);
            if (found) return found;
        }
        return null;
    }

    static void Show(GameObject go, string indent)
    {
        // This is activeSelf, so a child of an inactive parent still prints active.
        Console.WriteLine($"{indent}{go.name} ({(go.activeSelf ? "active" : "inactive")})");
        foreach (Component c in go.GetComponents<Component>())
        {
            // Types from GameObject's assembly print their ToString, such as Transform's local
            // pose; others print all public fields, static ones included.
            if (c.GetType().Assembly == typeof(GameObject).Assembly)
            {
                Console.WriteLine($"{indent}  {c}");
                continue;
            }
            var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Select(f => $"{f.Name}={Format(f.GetValue(f.IsStatic ? null : c))}");
            Console.WriteLine($"{indent}  {c.GetType().Name} " + string.Join(", ", fields));
        }
        foreach (Transform child in go.transform)
        {
            Show(child.gameObject, indent + "    ");
        }
    }

    static string Format(object value)
    {
        // Null or destroyed objects print None and live ones print name and type; for example,
        // viewer.objects prints [Sedan (GameObject), PBR (GameObject), ...].
        if (value is UnityEngine.Object o) return o ? $"{o.name} ({o.GetType().Name})" : "None";
        // Strings are excluded here since they enumerate as chars; other collections are formatted
        // item by item.
        if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        // Invariant culture prints 0.2 with a dot on any locale.
        return value == null ? "None" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
