// Stand-in for Unity's Camera (a perspective camera looking along its transform's +z), Screen and
// Application (UnityEngine.CoreModule). Screen coordinates are pixels with the origin at the bottom left.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Engine.ActiveObjects().Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);
        static float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = (2 * pos.x / Screen.width - 1) * TanHalf * Aspect, y = (2 * pos.y / Screen.height - 1) * TanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((p.x / p.z / (TanHalf * Aspect) + 1) * Screen.width / 2, (p.y / p.z / TanHalf + 1) * Screen.height / 2, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float x = (2 * position.x / Screen.width - 1) * TanHalf * Aspect, y = (2 * position.y / Screen.height - 1) * TanHalf;
            return transform.position + transform.rotation * (new Vector3(x, y, 1) * position.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Both sizes are settable fields starting at 800 by 600, and dpi is a fixed 96, unlike
        /// Unity, where these are read-only and come from the window and display.
        /// </summary>
        public static int width = 800;
        public static int height = 600;
        public static float dpi => 96;
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }
}
