// Stand-in for the Unity engine's player loop, not the engine itself: it holds the loaded scene's
// objects and runs frames of 0.02 s, calling the scripts' Awake, Start, FixedUpdate and Update by
// name while their objects are active, then due Invokes, Destroys and a pending scene load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        internal static double clock;
        internal static int sceneToLoad = -1;
        internal static bool building;

        public static void Frame()
        {
            Input.NextFrame();
            clock += Time.deltaTime;
            foreach (MonoBehaviour script in Running()) Wake(script);
            foreach (MonoBehaviour script in Running().Where(script => !script.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            // FixedUpdate runs exactly once per frame here, even at Time.timeScale 0, whereas
            // Unity runs it zero or more times per frame by the fixed timestep and not at all at a
            // time scale of 0.
            foreach (string step in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour script in Running().Where(script => script.started))
                {
                    if (script.gameObject.activeInHierarchy) Call(script, step);
                }
            }
            foreach (var invoke in invokes.Where(invoke => invoke.due <= clock).ToList())
            {
                invokes.Remove(invoke);
                if (objects.Contains(invoke.owner.gameObject)) Call(invoke.owner, invoke.method);
            }
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (sceneToLoad >= 0) Load();
        }

        static void Load()
        {
            int scene = sceneToLoad;
            sceneToLoad = -1;
            objects.Clear();
            invokes.Clear();
            building = true;
            SceneManager.scenes[scene]();
            building = false;
            foreach (MonoBehaviour script in Running()) Wake(script);
        }

        static List<MonoBehaviour> Running() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static void Wake(Component component)
        {
            if (component.awoken || building || !objects.Contains(component.gameObject) || !component.gameObject.activeInHierarchy) return;
            component.awoken = true;
            Call(component, "Awake");
        }

        static void Call(Component component, string method) =>
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// A fixed 0.02 s scaled by timeScale, whereas Unity's deltaTime follows the real frame
        /// time.
        /// </summary>
        public static float deltaTime => Engine.frameTime * timeScale;
    }

    public static class Input
    {
        static HashSet<string> pressed = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();

        // Pressed now, the button reads as down during the next frame.
        public static void Press(string buttonName) => pressed.Add(buttonName);

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    /// <summary>
    /// Keeps its ints as key=value lines in PlayerPrefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => !System.IO.File.Exists(file) ? new Dictionary<string, int>() :
            System.IO.File.ReadAllLines(file).Where(line => line.Contains('=')).Select(line => line.Split('='))
                .ToDictionary(pair => pair[0].Trim(), pair => int.Parse(pair[1]));

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        /// <summary>
        /// Each SetInt rewrites the file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or until the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            System.IO.File.WriteAllLines(file, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Builds each scene's objects, by build index; the start registers them.
        public static Action[] scenes;

        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}

// Imported by the scripts; nothing of them is used.
namespace UnityEngine.Audio { }
namespace UnityEngine.Events { }
