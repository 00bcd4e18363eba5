/*
 * Promo pop-up that records in settings that it was shown when it opens; Download opens a market
 * listing and closes the dialog.
 */
using UnityEngine;

public class LowridersPromoDialog : BasePopUpDialog
{
    protected override void OnOpen(params object[] param)
    {
        AssistantLocator.Get<ISettingsAssistant>().LowridersPromoShowed = true;
        base.OnOpen(param);
    }

    public void Download()
    {
        Application.OpenURL("market://details?id=com.example.lowriders.comeback");
        this.Close();
    }
}
