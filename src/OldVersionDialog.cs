/*
 * Tells the player the installed version is outdated. The localized text is filled with the local
 * version as {0} and the version passed as the first parameter as {1}. GetUpdate opens the store
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

public class OldVersionDialog : BasePopUpDialog
{
    public Text descriptionText;

    protected override void OnOpen(params object[] param)
    {
        string version = (string)param[0];
        string localVersion = Application.version;

        descriptionText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("old_varsion_text"),localVersion, version);

        base.OnOpen(param);
    }

    public void GetUpdate()
    {
		Application.OpenURL("market://details?id=com.RenvaTor.Lowriders.Comeback2.Rus");
    }
}
