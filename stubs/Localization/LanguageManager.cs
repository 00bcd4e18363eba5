// Stand-in for SmartLocalization.LanguageManager (Smart Localization plugin): the singleton component the scripts fetch; they call nothing else on it.
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager : MonoBehaviour
    {
        static LanguageManager instance;

        /// <summary>The live LanguageManager, created on a kept object named "LanguageManager" if there is none, as the plugin does.</summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<LanguageManager>();
                if (instance == null)
                {
                    var go = new GameObject("LanguageManager");
                    instance = go.AddComponent<LanguageManager>();
                    DontDestroyOnLoad(go);
                }
                return instance;
            }
        }
    }
}
