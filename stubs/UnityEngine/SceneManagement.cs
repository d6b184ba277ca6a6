// Stand-in for UnityEngine.SceneManagement, written from the scripts' calls, not from Unity's
// source. There are no scene files: the host registers each build scene with a method that makes
// its objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects() => Engine.objects.Where(g => g.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static Scene active = new Scene { buildIndex = -1, name = "" };
        static int? pending;
        static AsyncOperation loading;

        /// <summary>Stand-in only: adds a scene to the build.</summary>
        public static void Register(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static Scene GetActiveScene() => active;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            foreach (var scene in scenes)
            {
                if (scene.Value.name == sceneName) return LoadSceneAsync(scene.Key);
            }
            Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
            return null;
        }

        /// <summary>The scene loads at the start of the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!scenes.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pending = sceneBuildIndex;
            return loading = new AsyncOperation();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            int index = pending.Value;
            pending = null;
            active = new Scene { buildIndex = index, name = scenes[index].name };
            Engine.Build(scenes[index].build);
            loading.isDone = true;
        }
    }
}
