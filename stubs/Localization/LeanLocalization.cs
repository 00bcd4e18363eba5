// Stand-in for Lean.Localization.LeanLocalization (Lean Localization plugin): the current language and translation lookup from the game's language files.
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization : MonoBehaviour
    {
        static string currentLanguage;

        /// <summary>The language in use; until one is set it is the default (English if present, else the first file).</summary>
        public static string CurrentLanguage
        {
            get
            {
                if (currentLanguage == null) currentLanguage = LanguageFiles.DefaultLanguage;
                return currentLanguage;
            }
            set { currentLanguage = value; }
        }

        public void SetCurrentLanguage(string newLanguage)
        {
            CurrentLanguage = newLanguage;
        }

        /// <summary>The translation of <paramref name="name"/> in the current language; the name itself when there is none, so callers can show it as text.</summary>
        public static string GetTranslationText(string name)
        {
            if (name == null) return null;
            var table = LanguageFiles.Get(CurrentLanguage);
            string text;
            return table != null && table.TryGetValue(name, out text) ? text : name;
        }
    }
}
