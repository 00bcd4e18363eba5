using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result screen of the repeat-the-moves mode: completed waves, correct moves and play time.
/// It is opened with a RepeatorResults, right under the RewardsDialog of the same game; continuing
/// returns to the garage.
/// </summary>
public class GameOverRepeatorDialog : BasePopUpDialog
{
    [SerializeField]
    private Text _wavesText;
    [SerializeField]
    private Text _correctMovesText;
    [SerializeField]
    private Text _playTimeText;

    private RepeatorResults _results;

    private bool _leaving;

    protected override void OnOpen(params object[] param)
    {
        _results = param.Length > 0 ? param[0] as RepeatorResults : null;
        if (_results != null)
        {
            _wavesText.text = _results.completedWaves.ToString();
            _correctMovesText.text = ((int)_results.correctMoves).ToString();
            var time = TimeSpan.FromSeconds(_results.playTime);
            // m:ss, for example 75.4 seconds as "1:15".
            _playTimeText.text = string.Format("{0}:{1:D2}", (int)time.TotalMinutes, time.Seconds);
        }
        base.OnOpen(param);
    }

    /// <summary>
    /// Back to the garage. Rewards still waiting in the RewardsDialog are collected first, so
    /// leaving never loses them.
    /// </summary>
    public void Continue()
    {
        if (_leaving)
        {
            return;
        }
        _leaving = true;
        var rewardsDialog = _dialogManager.GetOpenedDialog<RewardsDialog>();
        if (rewardsDialog != null)
        {
            rewardsDialog.BackButtonActions();
        }
        Time.timeScale = 1f;
        ManagerLocator.Get<INavigationManager>().To("Garage").Go();
        _dialogManager.CloseAllDialogs();
        _dialogManager.Open<GarageSelectCarDialog>();
    }

    public override void BackButtonActions()
    {
        Continue();
    }
}
