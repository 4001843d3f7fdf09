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
        public AnyKeyControl anyKey { get; } = new AnyKeyControl { displayName = "Any Key" };
        internal override void MakeCurrent() => current = this;
    }

    public class Mouse : InputDevice
    {
        public static Mouse current { get; internal set; }
        public ButtonControl leftButton { get; } = new ButtonControl { displayName = "Left Button" };
        public ButtonControl rightButton { get; } = new ButtonControl { displayName = "Right Button" };
        internal override void MakeCurrent() => current = this;
    }

    /// <summary>
    /// There is no current property here, unlike Unity's Gamepad.current.
    /// </summary>
    public class Gamepad : InputDevice
    {
        public static ReadOnlyArray<Gamepad> all => new ReadOnlyArray<Gamepad>(InputSystem.list.OfType<Gamepad>().ToArray());
        public ButtonControl buttonNorth { get; } = new ButtonControl { displayName = "Y" };
        public ButtonControl buttonSouth { get; } = new ButtonControl { displayName = "A" };
        public ButtonControl startButton { get; } = new ButtonControl { displayName = "Start" };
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
    /// <summary>
    /// This can only be enumerated; Unity's ReadOnlyArray also offers Count and an indexer.
    /// </summary>
    public struct ReadOnlyArray<TValue> : IEnumerable<TValue>
    {
        readonly TValue[] array;
        public ReadOnlyArray(TValue[] array) { this.array = array; }
        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(array ?? new TValue[0])).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
