using System;
using System.Linq;
using UnityEngine;

namespace DltFramework
{
    /// <summary>
    /// A window: InitView and InitListener run once, before it is first shown; Init runs on every
    /// show, and OnViewHide on every hide.
    /// </summary>
    public abstract class BaseWindow : MonoBehaviour
    {
        private bool isViewInit;

        public abstract void Init();

        protected abstract void InitView();

        protected abstract void InitListener();

        public virtual void OnViewHide()
        {
        }

        /// <summary>Binds the views once; the framework's start calls it for every window.</summary>
        public void InitWindow()
        {
            if (isViewInit) return;
            isViewInit = true;
            InitView();
            InitListener();
        }

        public void ShowThisView()
        {
            InitWindow();
            gameObject.SetActive(true);
            Init();
        }

        public void HideThisView()
        {
            gameObject.SetActive(false);
            OnViewHide();
        }

        /// <summary>Shows the window of that type, wherever it is in the scene.</summary>
        public void ShowView(Type windowType)
        {
            GameObject.AllObjects().SelectMany(g => g.GetComponents<BaseWindow>())
                .First(w => w.GetType() == windowType).ShowThisView();
        }

        /// <summary>Binds the child at path ("a/b") below this window.</summary>
        public void BindUi(ref GameObject uiObject, string path)
        {
            uiObject = FindChild(path)?.gameObject;
        }

        public void BindUi<T>(ref T component, string path) where T : Component
        {
            component = FindChild(path)?.GetComponent<T>();
            if (component == null) Debug.LogError("绑定失败：" + name + "/" + path + " 上没有 " + typeof(T).Name);
        }

        private Transform FindChild(string path)
        {
            Transform child = transform.Find(path);
            if (child == null) Debug.LogError("未找到界面元素：" + name + "/" + path);
            return child;
        }

        public void DisPlayObj(bool isShow, GameObject uiObject)
        {
            uiObject.SetActive(isShow);
        }

        public void DisPlayObj(bool isShow, Component component)
        {
            component.gameObject.SetActive(isShow);
        }

        public T GetEntity<T>(string entityName) => EntityRegistry.GetEntity<T>(entityName);

        public void DisplayEntity(bool isShow, string entityName) => EntityRegistry.DisplayEntity(isShow, entityName);
    }
}
