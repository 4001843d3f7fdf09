// Stand-in for Unity's UI package (Graphic, Image, Slider).
// Not Unity's code: plain data written from how the game's scripts use it; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic { }

    public class Slider : MonoBehaviour
    {
        float current;
        /// <summary>
        /// Fixed 0 to 1 clamp; Unity clamps to minValue..maxValue.
        /// </summary>
        public virtual float value { get => current; set => current = Math.Clamp(value, 0f, 1f); }
    }
}
