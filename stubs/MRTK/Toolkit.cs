// Stand-in for the Mixed Reality Toolkit (Microsoft.MixedReality.Toolkit): the buttons, receivers,
// manipulation and solver components that the scripts touch. Focus and press are raised by the
// host through Focus, Unfocus, Press and Release, as the toolkit's input system would raise them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Microsoft.MixedReality.Toolkit
{
    public class MixedRealityToolkit : MonoBehaviour
    {
    }
}

namespace Microsoft.MixedReality.Toolkit.Input
{
    public class PointerHandler : MonoBehaviour
    {
    }
}

namespace Microsoft.MixedReality.Toolkit.UI
{
    public abstract class ReceiverBase
    {
    }

    public class InteractableOnFocusReceiver : ReceiverBase
    {
        public UnityEvent OnFocusOn = new UnityEvent();
        public UnityEvent OnFocusOff = new UnityEvent();
    }

    public class InteractableOnPressReceiver : ReceiverBase
    {
        public UnityEvent OnPress = new UnityEvent();
        public UnityEvent OnRelease = new UnityEvent();
    }

    public class InteractableEvent
    {
        public ReceiverBase Receiver;
    }

    public class Interactable : MonoBehaviour
    {
        public List<InteractableEvent> InteractableEvents = new List<InteractableEvent>();

        public bool HasFocus { get; private set; }

        IEnumerable<T> Receivers<T>() => InteractableEvents.Select(e => e.Receiver).OfType<T>();

        public void Focus()
        {
            HasFocus = true;
            foreach (var r in Receivers<InteractableOnFocusReceiver>()) r.OnFocusOn.Invoke();
        }

        public void Unfocus()
        {
            HasFocus = false;
            foreach (var r in Receivers<InteractableOnFocusReceiver>()) r.OnFocusOff.Invoke();
        }

        public void Press()
        {
            foreach (var r in Receivers<InteractableOnPressReceiver>()) r.OnPress.Invoke();
        }

        public void Release()
        {
            foreach (var r in Receivers<InteractableOnPressReceiver>()) r.OnRelease.Invoke();
        }
    }

    public class PressableButtonHoloLens2 : MonoBehaviour
    {
        public UnityEvent ButtonPressed = new UnityEvent();
        public UnityEvent ButtonReleased = new UnityEvent();

        public bool IsTouching { get; private set; }

        /// <summary>A finger touches and pushes the button in.</summary>
        public void Press()
        {
            IsTouching = true;
            GetComponent<Interactable>()?.Press();
            ButtonPressed.Invoke();
        }

        /// <summary>The button comes back out and the finger leaves it.</summary>
        public void Release()
        {
            GetComponent<Interactable>()?.Release();
            ButtonReleased.Invoke();
            IsTouching = false;
        }
    }

    public class ObjectManipulator : MonoBehaviour
    {
    }
}

namespace Microsoft.MixedReality.Toolkit.UI.BoundsControl
{
    public class BoundsControl : MonoBehaviour
    {
    }
}

namespace Microsoft.MixedReality.Toolkit.Utilities
{
    public class MeshOutline : MonoBehaviour
    {
    }
}

namespace Microsoft.MixedReality.Toolkit.Utilities.Solvers
{
    /// <summary>Keeps an object in front of the camera while enabled; only the flag is kept here.</summary>
    public class Follow : MonoBehaviour
    {
    }
}
