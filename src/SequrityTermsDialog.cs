/*
 * Terms dialog: accepting stores the flag and closes, and the back button quits the app.
 */
using UnityEngine;

public class SequrityTermsDialog : BaseDialog
{
    public void Accept()
    {
        als.isAcceptedTerms = true;
        Close();
    }
    
    /// <summary>
    /// Back does not dismiss this dialog; it quits the application.
    /// </summary>
    public override void BackButtonActions()
    {
        Quit();
    }

    public void Quit()
    {
        Application.Quit();
    }
}
