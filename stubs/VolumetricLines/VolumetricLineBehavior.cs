// Stand-in for the Asset Store package VolumetricLines' VolumetricLineBehavior: the line's data, nothing drawn.
// Not the package's code: written from how the game's scripts use it.
using UnityEngine;

namespace VolumetricLines
{
    public class VolumetricLineBehavior : MonoBehaviour
    {
        /// <summary>
        /// Plain stored values; the package's setters also push them to the line's material and
        /// mesh.
        /// </summary>
        public Color LineColor { get; set; } = Color.white;
        public float LineWidth { get; set; } = 1f;
        public Vector3 StartPos { get; set; } = Vector3.zero;
    }
}
