// Plain stand-in for the Unity engine: scene loading and the frame loop, driven by the host that starts the game.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: it registers how each scene is built, presses keys and runs frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;

        public static string SceneName { get; private set; }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>The key counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>
        /// A scene asked for in the last frame replaces the current one first; then Start runs once on each
        /// active behaviour that has not started, before Update runs on all of them.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            if (pendingScene != null)
            {
                roots.Clear();
                SceneName = pendingScene;
                pendingScene = null;
                scenes[SceneName]();
            }
            Time.deltaTime = deltaTime;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours)
            {
                behaviour.Call("Update");
            }
            Input.pressed.Clear();
        }

        internal static List<GameObject> ActiveObjects()
        {
            var found = new List<GameObject>();
            void Walk(Transform transform)
            {
                if (transform.gameObject.activeSelf)
                {
                    found.Add(transform.gameObject);
                    foreach (Transform child in transform)
                    {
                        Walk(child);
                    }
                }
            }
            roots.ForEach(Walk);
            return found;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        /// <summary>The scene is built when the next frame begins, in place of the current one.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
