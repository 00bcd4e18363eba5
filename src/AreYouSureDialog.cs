using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to confirm an action: param[0] is the question, param[1] the Action run on yes.
/// </summary>
public class AreYouSureDialog : BasePopUpDialog
{
    [SerializeField]
    private Text _questionText;

    private Action _yesAction;

    private bool _answered;

    protected override void OnOpen(params object[] param)
    {
        _questionText.text = param.Length > 0 ? param[0] as string : string.Empty;
        _yesAction = param.Length > 1 ? param[1] as Action : null;
        base.OnOpen(param);
    }

    /// <summary>
    /// Answers once: later taps on either button do nothing. Closes first, so a dialog the action
    /// opens is not covered by this one.
    /// </summary>
    public void Yes()
    {
        if (_answered)
        {
            return;
        }
        _answered = true;
        var action = _yesAction;
        Close();
        if (action != null)
        {
            action();
        }
    }

    public void No()
    {
        if (_answered)
        {
            return;
        }
        _answered = true;
        Close();
    }

    public override void BackButtonActions()
    {
        No();
    }
}
