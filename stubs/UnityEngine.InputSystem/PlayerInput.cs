// Stand-in for the Unity Input System package's PlayerInput and PlayerInputManager.
// Not the package's code: a plain replacement written from how the game's scripts use it.
// Actions are not routed here: the host calls the scripts' handlers with CallbackContext values.
using System;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        public string defaultControlScheme { get; set; }
        public string currentControlScheme { get; private set; }

        [NonSerialized] bool configured, joined;
        static Pending pending;
        class Pending { public string scheme; }

        public static PlayerInput Instantiate(GameObject prefab, int playerIndex = -1, string controlScheme = null,
            int splitScreenIndex = -1, InputDevice pairWithDevice = null)
        {
            // The clone's PlayerInput takes these in its Awake, before it joins in OnEnable.
            pending = new Pending { scheme = controlScheme };
            try
            {
                var clone = Object.Instantiate(prefab);
                var input = clone.GetComponentInChildren<PlayerInput>(true);
                input?.Configure();
                return input;
            }
            finally { pending = null; }
        }

        public void SwitchCurrentControlScheme(string controlScheme, params InputDevice[] devices)
        {
            currentControlScheme = controlScheme;
        }

        void Configure()
        {
            if (configured) return;
            configured = true;
            var p = pending;
            pending = null;
            currentControlScheme = p?.scheme ?? defaultControlScheme;
        }

        void Awake() => Configure();

        void OnEnable()
        {
            Configure();
            if (joined) return;
            joined = true;
            var manager = Object.FindObjectsOfType<PlayerInputManager>().FirstOrDefault(m => m.isActiveAndEnabled);
            if (manager != null) manager.gameObject.SendMessage("OnPlayerJoined", this);
        }
    }

    public class PlayerInputManager : MonoBehaviour { }
}
