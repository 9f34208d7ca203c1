/*
 * Stand-in of the Unity engine for running the game's scripts outside it: events, UI controls,
 * text and input. Nothing is drawn and no device is read: the host presses the controls and sends
 * the input actions.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        /// <summary>
        /// A fixed text replaces Unity's ToString, which gives the object's name with its type.
        /// </summary>
        public override string ToString()
        {
            return "button";
        }
    }

    public class ToggleGroup : Component
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Component
    {
        private bool on;
        private ToggleGroup toggleGroup;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                toggleGroup?.toggles.Add(this);
            }
        }

        // A toggle turned on turns the others of its group off, then tells its listeners.
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                if (on && group != null)
                {
                    group.toggles.FindAll(t => t != this).ForEach(t => t.isOn = false);
                }
                onValueChanged.Invoke(on);
            }
        }

        public override string ToString()
        {
            return on ? "toggle on" : "toggle off";
        }
    }

    public class Slider : Component
    {
        private float current;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                // Values are not clamped here, so -1 is stored and sent as is; Unity's Slider
                // clamps to its minValue..maxValue, 0 to 1 by default, first.
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "slider {0:0.##}", current);
        }
    }

    public class InputField : Component
    {
        public string text { get; set; } = "";

        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();

        public override string ToString()
        {
            return "input \"" + text + "\"";
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text { get; set; } = "";

        public override string ToString()
        {
            return "text \"" + text + "\"";
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext
        {
            private readonly object value;

            // The host's: a context holding the action's value.
            public CallbackContext(object value)
            {
                this.value = value;
            }

            /// <summary>
            /// A stored value of another type gives default here; Unity's ReadValue throws an
            /// InvalidOperationException on a type mismatch.
            /// </summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                return value is TValue result ? result : default;
            }
        }
    }
}
