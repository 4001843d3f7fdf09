// Stand-in for Unity's UnityEngine.Plane (not Unity's code): the points p with
// Dot(normal, p) + distance == 0, normal kept normalized.
namespace UnityEngine
{
    public struct Plane
    {
        Vector3 n;
        float d;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            n = inNormal.normalized;
            d = -Vector3.Dot(n, inPoint);
        }

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(n, point) + d;

        // enter: distance along the ray to the plane. False when the ray is parallel to the plane
        // (enter 0) or the plane lies behind the origin (enter negative).
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, n);
            float toPlane = -GetDistanceToPoint(ray.origin);
            if (Mathf.Approximately(along, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = toPlane / along;
            return enter > 0f;
        }

        public override string ToString() => "(normal:" + n + ", distance:" + d.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + ")";
    }
}
