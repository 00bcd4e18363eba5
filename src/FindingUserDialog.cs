/*
 * Popup dialog with no behavior of its own beyond BasePopUpDialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class FindingUserDialog : BasePopUpDialog 
{
    public void PostComment() 
    {

    }
}
