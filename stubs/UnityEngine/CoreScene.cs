// Stand-in for Unity's SceneManagement and Resources (not Unity's code). Scenes are not written:
// loading one destroys every object not kept with DontDestroyOnLoad and makes its name the active scene.
// Resources hands back what the host registered under a path, or a blank placeholder for missing art.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "SampleScene" };
        static string pending;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void ResetState() { active = new Scene { name = "SampleScene" }; pending = null; sceneLoaded = null; }

        public static Scene GetActiveScene() => active;

        /// <summary>Loads at the end of the current frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void RunPendingLoad()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            foreach (var go in Loop.SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                Loop.DestroyNow(go);
            active = new Scene { name = name };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the host registers an asset (a prefab is a GameObject marked with Loop.MarkAsset).</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Loop.MarkAsset(go);
            assets[path] = asset;
        }

        internal static void Clear() => assets.Clear();

        public static Object Load(string path) => assets.ContainsKey(path) ? assets[path] : Load<Material>(path);
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out var asset)) return asset as T;
            var blank = typeof(T) == typeof(Material) ? new Material(Shader.Find("Blank")) as Object
                : typeof(T) == typeof(Sprite) ? new Sprite() as Object
                : typeof(T) == typeof(AudioClip) ? new AudioClip() as Object : null;
            if (blank == null) return null;
            blank.name = path;
            return (T)(assets[path] = blank);
        }
    }
}
