// Stand-in for the Unity engine's own loop: frame step, time, input, coroutines and scene loading,
// in the order Unity documents (Start before the first Update, coroutines after Update). The host
// program (example/) builds the scenes, steps frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string sceneToLoad;

        // Every object of the scene, root by root, depth first.
        public static IEnumerable<GameObject> AllObjects => roots.ToList().SelectMany(r => r.Tree());

        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var behaviours = AllObjects.SelectMany(g => g.components).OfType<Behaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started && b.isActiveAndEnabled).ToList())
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours.Where(b => b.started)) if (b.isActiveAndEnabled) b.Call("Update");
            foreach (var c in coroutines.ToList()) c.Resume();
            Input.EndFrame();
            if (sceneToLoad != null)
            {
                var scene = sceneToLoad;
                sceneToLoad = null;
                Clear();
                SceneManagement.SceneManager.scenesInBuild[scene]();
            }
        }

        // Unloads the scene as Unity does: everything is disabled first, then destroyed.
        public static void Clear()
        {
            var all = roots.ToList();
            foreach (var root in all) root.SetActive(false);
            foreach (var root in all) Object.Destroy(root);
            coroutines.Clear();
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitFor;
        float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            Engine.coroutines.Add(this);
            MoveNext();
        }

        internal void Resume()
        {
            if (done) return;
            // Coroutines stop with their object, not with their behaviour.
            if (owner == null || !owner.gameObject.activeInHierarchy) Stop();
            else if (!(waitFor is WaitForSeconds && Time.time < resumeAt) && !(waitFor is Coroutine c && !c.done)) MoveNext();
        }

        void MoveNext()
        {
            if (!routine.MoveNext())
            {
                Stop();
                return;
            }
            waitFor = routine.Current;
            if (waitFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 60f;
    }

    public enum KeyCode
    {
        None, Space, Return, Escape,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key) || tapped.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // The host's side: the player's keys and mouse button.
        public static void Hold(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }
        public static void Release(KeyCode key) => held.Remove(key);
        // Down and up within one frame.
        public static void Press(KeyCode key)
        {
            down.Add(key);
            tapped.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            tapped.Clear();
        }
    }

    public static class Application
    {
        public static bool isPlaying => true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's side: how to build each scene of the build, by name.
        public static readonly Dictionary<string, Action> scenesInBuild = new Dictionary<string, Action>();

        // Loads at the end of the frame, replacing the current scene's objects.
        public static void LoadScene(string sceneName)
        {
            if (!scenesInBuild.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            Engine.sceneToLoad = sceneName;
        }
    }
}
