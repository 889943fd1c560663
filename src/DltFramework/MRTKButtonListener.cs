/*
 * Attaches or detaches a set of handlers on one toolkit button in a single call. Enter and exit go
 * to the OnFocusOn and OnFocusOff events of each focus receiver found among the Interactable's
 * events. Pressed and released go to the button's own ButtonPressed and ButtonReleased events.
 * RemoveListener mirrors AddListener, so passing it the same delegates undoes the wiring.
 */
using System.Linq;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine.Events;

namespace DltFramework
{
    /// <summary>
    /// Wires a toolkit button: enter and exit to its focus receiver, pressed and released to the
    /// button. Null handlers are skipped.
    /// </summary>
    public static class MRTKButtonListener
    {
        public static void AddListener(Interactable interactable, PressableButtonHoloLens2 button, UnityAction enter,
            UnityAction exit, UnityAction pressed, UnityAction released)
        {
            // With no focus receiver among the events, enter and exit are silently not attached
            // and the loop does nothing.
            foreach (InteractableOnFocusReceiver receiver in FocusReceivers(interactable))
            {
                if (enter != null) receiver.OnFocusOn.AddListener(enter);
                if (exit != null) receiver.OnFocusOff.AddListener(exit);
            }

            if (pressed != null) button.ButtonPressed.AddListener(pressed);
            if (released != null) button.ButtonReleased.AddListener(released);
        }

        /// <summary>
        /// UnityEvent.RemoveListener matches by delegate equality. Method-group delegates built
        /// from the same method on the same instance compare equal, so a caller can pass fresh
        /// method groups, as ModelSelect does.
        /// </summary>
        public static void RemoveListener(Interactable interactable, PressableButtonHoloLens2 button, UnityAction enter,
            UnityAction exit, UnityAction pressed, UnityAction released)
        {
            foreach (InteractableOnFocusReceiver receiver in FocusReceivers(interactable))
            {
                if (enter != null) receiver.OnFocusOn.RemoveListener(enter);
                if (exit != null) receiver.OnFocusOff.RemoveListener(exit);
            }

            if (pressed != null) button.ButtonPressed.RemoveListener(pressed);
            if (released != null) button.ButtonReleased.RemoveListener(released);
        }

        private static System.Collections.Generic.IEnumerable<InteractableOnFocusReceiver> FocusReceivers(Interactable interactable)
        {
            // OfType keeps only focus receivers. Press receivers and null Receiver entries are
            // dropped here.
            return interactable.InteractableEvents.Select(e => e.Receiver).OfType<InteractableOnFocusReceiver>();
        }
    }
}
