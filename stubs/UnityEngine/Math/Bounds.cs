// Stand-in for Unity's UnityEngine.Bounds (not Unity's code): an axis-aligned box by center and
// extents (half size); the physics stand-in's colliders report theirs through it.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 centre;
        Vector3 halfSize;

        public Bounds(Vector3 center, Vector3 size) { centre = center; halfSize = size * 0.5f; }

        public Vector3 center => centre;
        public Vector3 extents => halfSize;
        public Vector3 min => centre - halfSize;
        public Vector3 max => centre + halfSize;

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            halfSize = (max - min) * 0.5f;
            centre = min + halfSize;
        }

        public bool Equals(Bounds other) => centre.Equals(other.centre) && halfSize.Equals(other.halfSize);
        public override bool Equals(object obj) => obj is Bounds b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(centre, halfSize);

        public override string ToString() => "Center: " + centre + ", Extents: " + halfSize;
    }
}
