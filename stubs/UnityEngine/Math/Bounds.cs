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

        public Vector3 center { get => centre; set => centre = value; }
        public Vector3 size { get => halfSize * 2f; set => halfSize = value * 0.5f; }
        public Vector3 extents { get => halfSize; set => halfSize = value; }
        public Vector3 min { get => centre - halfSize; set => SetMinMax(value, max); }
        public Vector3 max { get => centre + halfSize; set => SetMinMax(min, value); }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            halfSize = (max - min) * 0.5f;
            centre = min + halfSize;
        }

        // Inside or on the faces.
        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        // Overlapping or touching.
        public bool Intersects(Bounds other)
        {
            Vector3 aLo = min, aHi = max, bLo = other.min, bHi = other.max;
            return aLo.x <= bHi.x && aHi.x >= bLo.x && aLo.y <= bHi.y && aHi.y >= bLo.y && aLo.z <= bHi.z && aHi.z >= bLo.z;
        }

        public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

        public void Encapsulate(Bounds other)
        {
            Encapsulate(other.min);
            Encapsulate(other.max);
        }

        public static bool operator ==(Bounds a, Bounds b) => a.centre == b.centre && a.halfSize == b.halfSize;
        public static bool operator !=(Bounds a, Bounds b) => !(a == b);

        public bool Equals(Bounds other) => centre.Equals(other.centre) && halfSize.Equals(other.halfSize);
        public override bool Equals(object obj) => obj is Bounds b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(centre, halfSize);

        public override string ToString() => "Center: " + centre + ", Extents: " + halfSize;
    }
}
