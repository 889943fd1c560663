// Stand-in for the Unity engine (UnityEngine): logging, time, camera, light, animation, audio,
// colliders, resources, the application and the attributes. Nothing is drawn or heard: audio
// plays for its clip's length of game time, animations only record what plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where the log goes; the host may point it elsewhere.</summary>
        public static Action<string> Sink = Console.WriteLine;

        public static void Log(object message) => Sink(message?.ToString());
        public static void LogWarning(object message) => Sink("[warning] " + message);
        public static void LogError(object message) => Sink("[error] " + message);
        public static void LogException(Exception e) => Sink("[exception] " + e);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        /// <summary>The app's persistent data folder; the host sets it.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "drill-data");

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.quitRequested = true;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>The host's part: what a Resources folder would hold at that path.</summary>
        public static void Register(string path, Object asset) => registered[path] = asset;

        public static T Load<T>(string path) where T : Object => registered.TryGetValue(path, out var o) ? o as T : null;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var g in GameObject.AllObjects())
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Animation : Behaviour
    {
        /// <summary>The clip playing, or null.</summary>
        public string playing { get; private set; }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public void Stop(string animation)
        {
            if (playing == animation) playing = null;
        }

        public void Stop() => playing = null;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        float endTime;
        public AudioClip clip;
        public bool loop;

        public bool isPlaying => clip != null && endTime > 0 && (loop || Time.time < endTime - 1e-4f);

        public void Play() => endTime = clip == null ? 0 : Time.time + clip.length;
        public void Stop() => endTime = 0;
    }

    public class Sprite : Object
    {
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
