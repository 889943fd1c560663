/*
 * Keeps the scene's entities in a lookup by name and remembers, per process name, which entities
 * that process switched on or off and what their earlier states were. Register must run before any
 * lookup, since GetEntity only finds names added there. DisplayEntity with a process name records
 * an entity's state the first time that process touches it, and ReleaseProcess puts those states
 * back and forgets the process.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DltFramework
{
    /// <summary>Marks a scene object as an entity, found by its name.</summary>
    public class EntityItem : MonoBehaviour
    {
    }

    /// <summary>The scene's entities by name, and the states that a process changed.</summary>
    public static class EntityRegistry
    {
        private static readonly Dictionary<string, GameObject> entities = new Dictionary<string, GameObject>();

        private static readonly Dictionary<string, Dictionary<GameObject, bool>> processes =
            new Dictionary<string, Dictionary<GameObject, bool>>();

        /// <summary>Registers every entity in the scene, inactive ones included.</summary>
        public static void Register()
        {
            entities.Clear();
            // Registering again also drops any recorded process states.
            processes.Clear();
            foreach (GameObject gameObject in GameObject.AllObjects())
            {
                // Names must be unique: for a duplicate name only the first object found is kept.
                if (gameObject.GetComponent<EntityItem>() != null && !entities.ContainsKey(gameObject.name))
                {
                    entities.Add(gameObject.name, gameObject);
                }
            }
        }

        public static T GetEntity<T>(string entityName)
        {
            if (!entities.TryGetValue(entityName, out GameObject gameObject))
            {
                Debug.LogError("未找到实体：" + entityName);
                // A missing name is logged and gives default, which is null for component types.
                return default;
            }

            return gameObject.GetComponent<T>();
        }

        public static void DisplayEntity(bool isShow, string entityName)
        {
            GetEntity<Transform>(entityName).gameObject.SetActive(isShow);
        }

        public static void DisplayEntity(string processName, bool isShow, string entityName)
        {
            GameObject gameObject = GetEntity<Transform>(entityName).gameObject;
            if (!processes.TryGetValue(processName, out var states))
            {
                processes[processName] = states = new Dictionary<GameObject, bool>();
            }

            // Only the first change per process is recorded, so hiding and then showing an entity
            // still restores its state from before the process: an entity that was active stays
            // active.
            if (!states.ContainsKey(gameObject))
            {
                states.Add(gameObject, gameObject.activeSelf);
            }

            gameObject.SetActive(isShow);
        }

        public static void ReleaseProcess(string processName)
        {
            if (!processes.TryGetValue(processName, out var states)) return;
            foreach (var state in states)
            {
                state.Key.SetActive(state.Value);
            }

            processes.Remove(processName);
        }
    }
}
