// Stand-in for Unity's SceneManager. Scenes are not files here: the host registers each one by name with an action that
// builds its objects (SceneManager.Register; build index = registration order). A load takes effect in the next frame:
// every root not marked DontDestroyOnLoad is destroyed, the scene becomes active, then its build action runs.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new();
        static readonly Queue<(int index, AsyncOperation op)> pending = new();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static int requestFrame;

        static SceneManager()
        {
            Engine.Resetting += () => { scenes.Clear(); pending.Clear(); active = new Scene { name = "", buildIndex = -1 }; };
        }

        public static void Register(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
            else Enqueue(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index = scenes.FindIndex(s => s.name == sceneName);
            if (index >= 0) return Enqueue(index);
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return null;
        }

        static AsyncOperation Enqueue(int index)
        {
            var op = new AsyncOperation();
            pending.Enqueue((index, op));
            requestFrame = Time.frameCount;
            return op;
        }

        /// <summary>
        /// Called by the frame loop: loads what was asked for before this frame.
        /// </summary>
        internal static void RunPending()
        {
            if (Time.frameCount == requestFrame) return;
            while (pending.Count > 0)
            {
                var (index, op) = pending.Dequeue();
                foreach (var go in GameObject.AllRoots) if (!go.dontDestroyOnLoad) Object.DestroyImmediate(go);
                active = new Scene { name = scenes[index].name, buildIndex = index };
                try { scenes[index].build(); }
                catch (Exception e) { Debug.LogException(e); }
                op.progress = 1f;
                op.isDone = true;
            }
        }
    }
}
