// Stand-in for the Unity engine: the frame loop and scene loading that the host drives, and the engine's static services. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // The scene's objects, in the order they were made; prefabs are not among them
        public static readonly List<GameObject> objects = new List<GameObject>();
        // How the host builds each scene, by name
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = "";
        internal static string sceneToLoad;
        static bool building;

        /// <summary>
        /// Each frame only calls Start and Update and ticks components; Unity also runs
        /// FixedUpdate, LateUpdate, physics and coroutines, none of which happen here.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray();
            foreach (var behaviour in live.OfType<MonoBehaviour>())
            {
                if (!behaviour.started && behaviour.running)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (var behaviour in live.OfType<MonoBehaviour>())
            {
                if (behaviour.running)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (var component in live.Where(c => !c.destroyed && c.gameObject.activeInHierarchy))
            {
                component.Tick(deltaTime);
            }
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        // Drops every object not kept, builds the scene, then wakes its objects
        public static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (var root in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
            {
                Object.Destroy(root);
            }
            activeScene = name;
            building = true;
            build();
            building = false;
            foreach (var root in objects.Where(o => o.transform.parent == null).ToArray())
            {
                Wake(root);
            }
        }

        // Takes a built object out of the scene: nothing finds, wakes or updates it until it is instantiated
        public static GameObject Prefab(GameObject root)
        {
            root.Tree().ForEach(o => objects.Remove(o));
            return root;
        }

        internal static void Wake(GameObject root)
        {
            if (building || !objects.Contains(root))
            {
                return;
            }
            foreach (var component in root.Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray())
            {
                if (!component.awoken)
                {
                    component.awoken = true;
                    component.Wake();
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    /// <summary>
    /// Only two keys exist, whereas Unity's KeyCode names every key, so any other key name fails to
    /// parse here.
    /// </summary>
    public enum KeyCode
    {
        UpArrow,
        DownArrow
    }

    public static class Input
    {
        // The keys the host holds down
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }
    }

    /// <summary>
    /// Only ints, held in memory for one run, whereas Unity also stores floats and strings and
    /// saves them between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return ints.TryGetValue(key, out var value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
        }
    }

    public static class Shader
    {
        internal static readonly List<string> properties = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!properties.Contains(name))
            {
                properties.Add(name);
            }
            return properties.IndexOf(name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }

        // The scene loads at the end of the frame
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
