/*
 * Pop-up that records on opening that the rate prompt has been shown; its RateUs action opens a
 * market page and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

using Lean.Localization;

public class RateUsDialog : BasePopUpDialog {

    protected override void OnOpen(params object[] param) {
        AssistantLocator.Get<ISettingsAssistant>().RateUsShowed = true;  

        base.OnOpen(param);
    }


    public void RateUs() {
        Application.OpenURL("market://details?id=com.examplestudio.Lowriders.Comeback2.Rus");
        Close();
    }

}
