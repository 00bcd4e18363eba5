// Stand-in for UnityEngine.QualitySettings (Unity engine): quality level and related settings kept as plain values.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int s_Level = s_Names.Length - 1;

        public static string[] names => (string[])s_Names.Clone();
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; } = 0;
        public static int pixelLightCount { get; set; } = 4;
        public static float shadowDistance { get; set; } = 150f;
        public static int masterTextureLimit { get; set; } = 0;
        public static float lodBias { get; set; } = 2f;
        public static int maximumLODLevel { get; set; } = 0;
        public static bool softParticles { get; set; } = true;
        public static bool realtimeReflectionProbes { get; set; } = true;
        public static bool billboardsFaceCameraPosition { get; set; } = true;

        public static int GetQualityLevel() => s_Level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1);
        }

        public static void IncreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(s_Level + 1, applyExpensiveChanges);
        public static void DecreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(s_Level - 1, applyExpensiveChanges);
    }
}
