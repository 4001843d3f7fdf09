// Stand-in for the Unity Input System package's devices and controls (InputSystem, InputDevice, Keyboard, Mouse, Gamepad, ButtonControl).
// Not the package's code: a plain replacement written from how the game's scripts use it.
// The host adds devices with InputSystem.AddDevice<T>() and presses their buttons with Press()/Release().
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        public string displayName { get; set; }
    }

    public class InputDevice : InputControl
    {
        public int deviceId { get; internal set; }
        public InputDevice() { displayName = GetType().Name; }
        internal virtual void MakeCurrent() { }
    }

    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; internal set; }
        public AnyKeyControl anyKey { get; protected set; } = new AnyKeyControl { displayName = "Any Key" };
        internal override void MakeCurrent() => current = this;
    }

    public class Mouse : InputDevice
    {
        public static Mouse current { get; internal set; }
        public ButtonControl leftButton { get; protected set; } = new ButtonControl { displayName = "Left Button" };
        public ButtonControl rightButton { get; protected set; } = new ButtonControl { displayName = "Right Button" };
        internal override void MakeCurrent() => current = this;
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; internal set; }
        public static ReadOnlyArray<Gamepad> all => new ReadOnlyArray<Gamepad>(InputSystem.list.OfType<Gamepad>().ToArray());
        public ButtonControl buttonNorth { get; protected set; } = new ButtonControl { displayName = "Y" };
        public ButtonControl buttonSouth { get; protected set; } = new ButtonControl { displayName = "A" };
        public ButtonControl startButton { get; protected set; } = new ButtonControl { displayName = "Start" };
        internal override void MakeCurrent() => current = this;
    }

    public static class InputSystem
    {
        internal static readonly List<InputDevice> list = new List<InputDevice>();
        static int nextId;

        public static ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(list.ToArray());
        public static InputDevice GetDeviceById(int deviceId) => list.FirstOrDefault(d => d.deviceId == deviceId);

        // Stand-in only: plugs in a device (unique deviceId, becomes its type's current).
        public static T AddDevice<T>(string name = null) where T : InputDevice, new()
        {
            var device = new T { deviceId = ++nextId };
            if (name != null) device.displayName = name;
            list.Add(device);
            device.MakeCurrent();
            return device;
        }

        // Stand-in only: unplugs every device and clears the current ones (between tests).
        public static void RemoveAllDevices()
        {
            list.Clear();
            nextId = 0;
            Keyboard.current = null;
            Mouse.current = null;
            Gamepad.current = null;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        public bool isPressed { get; private set; }
        // Stand-in only: the host holds or lets go of the button.
        public void Press() => isPressed = true;
        public void Release() => isPressed = false;
    }

    public class AnyKeyControl : ButtonControl { }
}

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        readonly TValue[] array;
        public ReadOnlyArray(TValue[] array) { this.array = array; }
        public int Count => array?.Length ?? 0;
        public TValue this[int index] => array[index];
        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(array ?? new TValue[0])).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
