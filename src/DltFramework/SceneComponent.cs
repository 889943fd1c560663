using UnityEngine;
using UnityEngine.Events;

namespace DltFramework
{
    /// <summary>
    /// A part of the scene's logic: StartComponent runs when the scene starts and EndComponent when
    /// it is left. Entities are found by name, inactive ones too.
    /// </summary>
    public abstract class SceneComponent : MonoBehaviour
    {
        public abstract void StartComponent();

        public abstract void EndComponent();

        public T GetEntity<T>(string entityName) => EntityRegistry.GetEntity<T>(entityName);

        public GameObject GetEntity(string entityName) => EntityRegistry.GetEntity<Transform>(entityName)?.gameObject;

        public bool GetEntityState(string entityName) => GetEntity(entityName).activeSelf;

        public void DisplayEntity(bool isShow, string entityName) => EntityRegistry.DisplayEntity(isShow, entityName);

        /// <summary>Shows or hides the entity and remembers, under the process, how it was before.</summary>
        public void DisplayEntity(string processName, bool isShow, string entityName) =>
            EntityRegistry.DisplayEntity(processName, isShow, entityName);

        /// <summary>Puts every entity changed under the process back as it was.</summary>
        public void EntityReleaseProcess(string processName) => EntityRegistry.ReleaseProcess(processName);

        /// <summary>Runs the actions after time seconds, count times, time seconds apart.</summary>
        public void AddTask(string taskName, float time, int count, UnityAction startAction, UnityAction endAction,
            params UnityAction[] actions) =>
            UniTaskFrameComponent.Instance.AddTask(taskName, time, count, startAction, endAction, actions);

        public void DeleteTask(string taskName) => UniTaskFrameComponent.Instance.RemoveTask(taskName);
    }
}
