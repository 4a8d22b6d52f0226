// Stand-in for the Unity engine (UnityEngine): time, input, logging and the application, with only
// the members that the game's scripts call, plus what the host sets (a release or touch, the
// screen). There is no browser and no scene to load: those calls are printed and kept.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_cClock = Stopwatch.StartNew();

        // Real seconds since the start.
        public static float time { get { return (float)s_cClock.Elapsed.TotalSeconds; } }
    }

    public static class Random
    {
        static readonly System.Random s_cRandom = new System.Random();

        public static int Range(int min, int max)
        {
            return s_cRandom.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static int loadedLevel;
        public static bool isQuitting;
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("OpenURL " + url);
        }

        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            Console.WriteLine("LoadLevel " + index);
        }

        public static void Quit()
        {
            isQuitting = true;
            Console.WriteLine("Quit");
        }
    }

    // The phases the host sets.
    public enum TouchPhase
    {
        Began,
        Stationary,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool s_bMouseUp;
        static Touch[] s_tTouches = new Touch[0];

        public static Vector3 mousePosition;

        public static int touchCount { get { return s_tTouches.Length; } }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_bMouseUp;
        }

        public static Touch GetTouch(int index)
        {
            return s_tTouches[index];
        }

        // The host's side: a touch (new, or held from earlier frames), or a release of the left
        // button, at this screen point for the next frame only.
        public static void Press(Vector2 position, bool bTouch, TouchPhase phase = TouchPhase.Began)
        {
            if (bTouch)
            {
                s_tTouches = new Touch[] { new Touch { position = position, phase = phase } };
            }
            else
            {
                mousePosition = position;
                s_bMouseUp = true;
            }
        }

        internal static void EndFrame()
        {
            s_bMouseUp = false;
            s_tTouches = new Touch[0];
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
