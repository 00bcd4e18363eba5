// Stand-in for UnityEngine.QualitySettings (Unity engine): quality level and related settings kept as plain values.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int s_Level = s_Names.Length - 1;

        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; } = 0;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1);
        }
    }
}
