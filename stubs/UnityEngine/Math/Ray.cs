// Stand-in for Unity's UnityEngine.Ray (not Unity's code): a half-line from origin along a
// direction that is kept normalized.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 start;
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction) { start = origin; dir = direction.normalized; }

        public Vector3 origin => start;
        public Vector3 direction => dir;

        public Vector3 GetPoint(float distance) => start + dir * distance;

        public override string ToString() => "Origin: " + start + ", Dir: " + dir;
    }
}
