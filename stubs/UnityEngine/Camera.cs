// Stand-in for Unity's Camera and Screen: a simple pinhole camera, nothing is rendered.
// Not Unity's code: written from how the game's scripts use it.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float fieldOfView = 60f;

        // The first enabled camera whose object is tagged "MainCamera".
        public static Camera main =>
            Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        // A ray from the camera through a screen pixel (origin bottom-left, centre at Screen.width/2, Screen.height/2;
        // fieldOfView is the vertical angle).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float half = Screen.height / 2f;
            float tan = MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f);
            var local = new Vector3((pos.x - Screen.width / 2f) / half * tan, (pos.y - half) / half * tan, 1f);
            return new Ray(transform.position, (transform.rotation * local).normalized);
        }
    }

    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }
}
