// Stand-in for the Unity engine (UnityEngine): Screen (a host-settable size, a short list of resolutions) and Resolution. Not Unity's code.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        static readonly Resolution[] all =
        {
            R(800, 600), R(1024, 768), R(1280, 720), R(1280, 1024), R(1600, 1200), R(1920, 1080), R(1920, 1440)
        };

        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
        public static bool fullScreen { get; set; }
        /// <summary>
        /// A fixed list in this stub, whereas Unity lists the resolutions the monitor supports.
        /// </summary>
        public static Resolution[] resolutions { get { return (Resolution[])all.Clone(); } }
        public static Resolution currentResolution { get { return R(width, height); } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        static Resolution R(int w, int h) { return new Resolution { width = w, height = h }; }
    }
}
