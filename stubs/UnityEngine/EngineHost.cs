// Host-facing members of the Unity engine stand-in: the engine's own work that a player or the
// editor does (run frames, deliver pointer input, register prefab assets, enter play mode afresh,
// report started animators, pause and quit). Only the host in example/ and the tests call these.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Where Debug writes; the console by default.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>Exceptions the engine caught and logged, as Unity logs them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Rethrow caught exceptions instead of only logging them.</summary>
        public static bool ThrowExceptions;

        /// <summary>Enters play mode afresh: no objects, time 0, no input, PlayerPrefs read from the file.</summary>
        public static void Reset(string playerPrefsPath, int screenWidth = 1920, int screenHeight = 1080)
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            DG.Tweening.DOTween.Clear();
            Exceptions.Clear();
            Application.OpenedUrls.Clear();
            PlayerPrefs.Open(playerPrefsPath);
            Screen.width = screenWidth;
            Screen.height = screenHeight;
        }

        /// <summary>A root that is a prefab asset: it and its children get no lifecycle calls.</summary>
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            var go = new GameObject(name, components);
            go._isAsset = true;
            return go;
        }

        public static void RegisterPrefab(string resourcesPath, GameObject prefab) => Resources._prefabs[resourcesPath] = prefab;

        public static void RunFrames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame(deltaTime);
            }
        }

        public static void PointerDown(Vector2 screen)
        {
            Input.mousePosition = screen;
            Input._down = true;
            Input._held = true;
        }

        public static void PointerMove(Vector2 screen) => Input.mousePosition = screen;

        public static void PointerUp()
        {
            Input._held = false;
            Input._up = true;
        }

        /// <summary>True once for each SetTrigger since the last take: the clip that would play.</summary>
        public static bool TakeTrigger(Animator animator, string name) => animator && animator._triggers.Remove(name);

        /// <summary>
        /// The animators enabled, or whose object became active, since the last take, each once:
        /// their default clip plays from the start.
        /// </summary>
        public static List<Animator> TakeStartedAnimators()
        {
            var started = new List<Animator>(Engine._startedAnimators);
            Engine._startedAnimators.Clear();
            return started;
        }

        /// <summary>The app goes to the background and comes back.</summary>
        public static void PauseAndResume()
        {
            Engine.Broadcast("OnApplicationPause", true);
            Engine.Broadcast("OnApplicationPause", false);
        }

        public static void Quit() => Engine.Broadcast("OnApplicationQuit");
    }
}
