// Part of the plain stand-in for the Unity engine (rendering state): quality and render settings; own code written from the callers.
namespace UnityEngine
{
    public enum AnisotropicFiltering { Disable, Enable }

    public static class QualitySettings
    {
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
    }
}
