// Stand-in for the rest of the UnityEngine API that the scripts call (input, logging, PlayerPrefs,
// Animator, Renderer, Material, Light, network, yield instructions, inspector attributes), written
// from the scripts' calls, not from Unity's source. Nothing is drawn or animated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum KeyCode { Space = 32, B = 98, T = 116 }

    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>Stand-in only: the key goes down in the next frame and up in the one after.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        internal static void NextFrame()
        {
            up = down;
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output, with "Warning: " or "Error: " in front, so a test can
        /// catch them by redirecting Console; Unity sends them to its own console and player log
        /// instead.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Kept in PlayerPrefs.txt in the working directory, so that values last from one launch to the next.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each SetInt and DeleteAll rewrites the whole file at once, whereas Unity keeps
            // changes in memory until PlayerPrefs.Save or application quit.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>Remembers its parameters by name; plays nothing.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is stored here, even one the controller does not define; Unity warns and sets
        /// nothing for a parameter the controller lacks.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;

        public override string ToString() => "Animator " + string.Join(", ", parameters.Select(p => $"{p.Key}={p.Value}"));
    }

    public class Renderer : Component
    {
        bool instanced;
        public Material sharedMaterial;

        /// <summary>This renderer's own copy of sharedMaterial, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    instanced = true;
                }
                return sharedMaterial;
            }
        }

        public override string ToString() => $"Renderer {sharedMaterial}";
    }

    public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1, BakedEmissive = 2, EmissiveIsBlack = 4 }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public MaterialGlobalIlluminationFlags globalIlluminationFlags { get; set; }

        public Material() { }

        public Material(Material source)
        {
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            keywords = new HashSet<string>(source.keywords);
            globalIlluminationFlags = source.globalIlluminationFlags;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : Color.white;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);

        public override string ToString() => string.Join(" ", new[] { $"Material \"{name}\" color {color}" }
            .Concat(colors.Where(c => c.Key != "_Color").Select(c => $"{c.Key}={c.Value}"))
            .Concat(floats.Select(f => FormattableString.Invariant($"{f.Key}={f.Value}"))).Concat(keywords)
            .Append($"gi {globalIlluminationFlags}"));
    }

    public class Light : Behaviour
    {
        public float spotAngle = 30f;
        public float intensity = 1f;

        public override string ToString() => FormattableString.Invariant($"Light spotAngle {spotAngle} intensity {intensity}");
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Read from the machine's network interfaces.</summary>
        public static NetworkReachability internetReachability => NetworkInterface.GetIsNetworkAvailable()
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }

    /// <summary>A real HTTP GET; a coroutine that yields it waits until it is done.</summary>
    public class WWW
    {
        readonly Task request;

        public WWW(string url)
        {
            request = Get(url);
        }

        public string text { get; private set; }
        public string data => text;
        public string error { get; private set; }
        public bool isDone => request.IsCompleted;

        async Task Get(string url)
        {
            try
            {
                using var client = new HttpClient();
                using HttpResponseMessage response = await client.GetAsync(url);
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here; Unity keeps it in the attribute's read-only tooltip field for
        /// the inspector, as HeaderAttribute keeps its header.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspectorAttribute : Attribute { }
}
