// Stand-in for UnityEngine.RenderSettings (Unity engine): scene render settings kept as plain values.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}
