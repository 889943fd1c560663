using System.Linq;
using UnityEngine;

namespace DltFramework
{
    /// <summary>
    /// The framework's start, on the scene's root: the engine wakes it first. It sets the frame
    /// components going, registers the entities, starts every scene component and initialises
    /// every window, showing those that the scene has active.
    /// </summary>
    public class GameRoot : MonoBehaviour
    {
        private void Awake()
        {
            ListenerFrameComponent.Instance = GetComponent<ListenerFrameComponent>() ?? gameObject.AddComponent<ListenerFrameComponent>();
            UniTaskFrameComponent.Instance = GetComponent<UniTaskFrameComponent>() ?? gameObject.AddComponent<UniTaskFrameComponent>();
            SceneLoadFrameComponent.Instance = GetComponent<SceneLoadFrameComponent>() ?? gameObject.AddComponent<SceneLoadFrameComponent>();
            EntityRegistry.Register();
            ListenerFrameComponent.Instance.FillFromScene();

            var components = GameObject.AllObjects().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (SceneComponent sceneComponent in components.OfType<SceneComponent>())
            {
                sceneComponent.StartComponent();
            }

            foreach (BaseWindow window in components.OfType<BaseWindow>())
            {
                window.InitWindow();
                if (window.gameObject.activeInHierarchy)
                {
                    window.Init();
                }
            }
        }
    }
}
