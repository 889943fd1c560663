using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace DltFramework
{
    /// <summary>
    /// Hands the scene's windows and scene components to each other: each field holds the one of
    /// its type that the scene has. Methods reached through it carry [AddListenerEvent].
    /// </summary>
    public class ListenerFrameComponent : MonoBehaviour
    {
        public static ListenerFrameComponent Instance;

        public ModelSelect modelSelect;
        public NormalRun normalRun;
        public NormalRunSceneComponent normalRunSceneComponent;
        public EnvMoveSceneComponent envMoveSceneComponent;
        public PracticeModeDeviceAssemblySceneComponent practiceModeDeviceAssemblySceneComponent;
        public DeviceSplitSceneComponent deviceSplitSceneComponent;
        public ButtonAudioSceneComponent buttonAudioSceneComponent;
        public CloudPlatformSceneComponent cloudPlatformSceneComponent;

        public void FillFromScene()
        {
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                field.SetValue(this, GameObject.AllObjects().Select(g => g.GetComponent(field.FieldType))
                    .FirstOrDefault(c => c != null));
            }
        }
    }

    /// <summary>
    /// Named timed tasks on game time: the actions run time seconds after AddTask, then every time
    /// seconds, count times, or until RemoveTask where no count is given.
    /// </summary>
    public class UniTaskFrameComponent : MonoBehaviour
    {
        public static UniTaskFrameComponent Instance;

        private class TimedTask
        {
            public float interval;
            public float dueTime;
            public int count;
            public UnityAction endAction;
            public UnityAction[] actions;
        }

        private readonly Dictionary<string, TimedTask> tasks = new Dictionary<string, TimedTask>();

        public void AddTask(string taskName, float time, int count = -1, UnityAction startAction = null,
            UnityAction endAction = null, params UnityAction[] tasks)
        {
            this.tasks[taskName] = new TimedTask
            {
                interval = time, dueTime = Time.time + time, count = count, endAction = endAction, actions = tasks
            };
            startAction?.Invoke();
        }

        public void RemoveTask(string taskName)
        {
            tasks.Remove(taskName);
        }

        private void Update()
        {
            foreach (var pair in tasks.Where(pair => Time.time >= pair.Value.dueTime - 0.0001f).ToList())
            {
                TimedTask task = pair.Value;
                if (!tasks.TryGetValue(pair.Key, out TimedTask current) || current != task) continue;
                if (task.count > 0 && --task.count == 0)
                {
                    tasks.Remove(pair.Key);
                }
                else
                {
                    task.dueTime += Math.Max(task.interval, 0.0001f);
                }

                foreach (UnityAction action in task.actions)
                {
                    action();
                }

                if (task.count == 0)
                {
                    task.endAction?.Invoke();
                }
            }
        }
    }

    /// <summary>Leaving the scene: every scene component ends, then the app quits.</summary>
    public class SceneLoadFrameComponent : MonoBehaviour
    {
        public static SceneLoadFrameComponent Instance;

        public void SceneEsc()
        {
            foreach (SceneComponent sceneComponent in GameObject.AllObjects().SelectMany(g => g.GetComponents<SceneComponent>()))
            {
                sceneComponent.EndComponent();
            }

            Application.Quit();
        }
    }

    /// <summary>Reads and writes a text file in a folder.</summary>
    public static class FileOperationComponent
    {
        public static void SaveTextToLoad(string path, string fileName, string text)
        {
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, fileName), text);
        }

        public static string GetTextToLoad(string path, string fileName)
        {
            return File.ReadAllText(Path.Combine(path, fileName));
        }
    }

    public static class RuntimeGlobal
    {
        /// <summary>The app's persistent data folder.</summary>
        public static string GetDeviceStoragePath()
        {
            return Application.persistentDataPath;
        }
    }

    public static class ObjectExtension
    {
        /// <summary>The framework's cast.</summary>
        public static T As<T>(this object obj) where T : class
        {
            return (T)obj;
        }
    }

    /// <summary>Marks a window whose fields the code generator wrote.</summary>
    public class BaseWindowGenerateScripts : MonoBehaviour
    {
    }
}
