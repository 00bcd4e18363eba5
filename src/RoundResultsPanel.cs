/*
 * Shows one hopping round's player and opponent results and its round label, moves the win and
 * lose markers to the winner's and loser's indicator positions, then tweens the panel to
 * animationTarget's local position over duration seconds.
 */
using DG.Tweening;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;

public class RoundResultsPanel : MonoBehaviour {
    public Text userResults;
    public Text opponentsResults;
    public Text roundNumber;
    public Transform indicatorWin;
    public Transform indicatorLose;
    public Transform userIndicator;
    public Transform opponentIndicator;
    public Transform animationTarget;
    public float duration;

    public void PlayAnimation() {
        transform.DOLocalMove(animationTarget.localPosition, duration);
    }
    public void UpdateView(HoppingRoundResult resut) {
        userResults.text = resut.playerResult.ToString();
        opponentsResults.text = resut.opponentResult.ToString();
        // The arguments are swapped in the format, so round 3 with the translation "Round" reads
        // "Round 3".
        roundNumber.text = string.Format("{1} {0}", resut.roundNumber, LeanLocalization.GetTranslationText("ROUND"));

        if (resut.IsPlayerWin()) {
            indicatorWin.localPosition = userIndicator.localPosition;
            indicatorLose.localPosition = opponentIndicator.localPosition;
        } else {
            indicatorWin.localPosition = opponentIndicator.localPosition;
            indicatorLose.localPosition = userIndicator.localPosition;
        }
        PlayAnimation();
    }
}
