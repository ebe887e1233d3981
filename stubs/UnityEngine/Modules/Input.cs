// Stand-in for UnityEngine's Input, Screen, SystemInfo and Camera. The host sets what a device would report:
// the mouse position, button releases (SetMouseButtonUp answers for the next frame only),
// the screen size and the device model. The camera maps screen to world one to one.
namespace UnityEngine
{
    public class Input
    {
        const int Buttons = 3;
        static readonly int[] s_UpFrame = { -1, -1, -1 };

        public static Vector3 mousePosition { get; set; }

        // Stand-in member: the release shows on the next frame.
        public static void SetMouseButtonUp(int button) => s_UpFrame[button] = Time.frameCount + 1;

        public static bool GetMouseButtonUp(int button) => Valid(button) && s_UpFrame[button] == Time.frameCount;

        public static void ResetInputAxes()
        {
            for (int i = 0; i < Buttons; i++)
                s_UpFrame[i] = -1;
        }

        static bool Valid(int button) => button >= 0 && button < Buttons;
    }

    public sealed class Screen
    {
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
    }

    public sealed class SystemInfo
    {
        public static string deviceModel { get; set; } = "StandIn Device";
    }

    public sealed class Camera : Behaviour
    {
        // The first active, enabled camera in the scene.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                    if (camera.enabled)
                        return camera;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, position.z);
    }
}
