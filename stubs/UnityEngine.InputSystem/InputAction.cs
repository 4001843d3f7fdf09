// Stand-in for the Unity Input System package's actions (InputAction, its CallbackContext, InputActionReference).
// Not the package's code: a plain replacement written from how the game's scripts use it.
// The host builds CallbackContext values and calls the scripts' handlers, or raises an action's performed event.
using System;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Started, Performed, Canceled }

    public class InputAction
    {
        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed;

        public InputAction(string name = null) { this.name = name; }
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        // Stand-in only: the host fires the action; performed reaches the subscribers while the action is enabled.
        public void Raise(CallbackContext context)
        {
            if (enabled && context.performed) performed?.Invoke(context);
        }

        public struct CallbackContext
        {
            readonly object value;
            readonly InputActionPhase phase;

            // Stand-in only: the host builds the context an input event would carry.
            public CallbackContext(InputActionPhase phase, object value = null) { this.phase = phase; this.value = value; }

            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;

            public TValue ReadValue<TValue>() where TValue : struct
            {
                if (value is TValue v) return v;
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(TValue)))
                    return (TValue)Convert.ChangeType(value, typeof(TValue));
                return default;
            }
        }
    }

    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        // Stand-in only: a reference asset pointing at the given action.
        public static InputActionReference Create(InputAction action) =>
            new InputActionReference { action = action, name = action?.name };
    }
}
