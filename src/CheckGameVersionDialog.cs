/*
 * A dialog offering a store page or quitting; its back-button override does nothing, so the back
 * button cannot close it.
 */
using UnityEngine;

public class CheckGameVersionDialog : BaseDialog
{

    public override void BackButtonActions()
    {
        return;
    }
    public void Download()
    {
        Application.OpenURL("market://details?id=com.RenvaTor.Lowriders.Comeback2");
    }

    public void Quit()
    {
        Application.Quit();
    }

}
