using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One face-down card of the gift picker: a click draws the reward from its SelectGiftDialog and
/// flips the card to show it. After any card is picked, all cards stop taking clicks.
/// </summary>
public class GiftCardAnimation : MonoBehaviour, IPointerClickHandler
{
    public GameObject cardBack;
    public GameObject cardFront;
    public Image rewardImage;
    public Text amountText;

    private bool _raycastsDisabled;

    private void Start()
    {
        cardBack.SetActive(true);
        cardFront.SetActive(false);
    }

    /// <summary>
    /// Locks the card: clicks on it are ignored from now on.
    /// </summary>
    public void DisableRaycasts()
    {
        _raycastsDisabled = true;
        var canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = false;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_raycastsDisabled)
        {
            return;
        }
        var dialog = GetComponentInParent<SelectGiftDialog>();
        if (dialog == null)
        {
            return;
        }
        // GetGiftReward gives the reward and locks every card, this one included.
        var reward = dialog.GetGiftReward();
        if (reward != null)
        {
            Flip(reward);
        }
    }

    /// <summary>
    /// Turns the card edge-on, swaps the back for the reward face, and turns it back.
    /// </summary>
    private void Flip(GiftRewardData reward)
    {
        AudioManager.CreatePlayAudioObject(AudioManager.ins.sfxCardFlip);
        transform.DOScale(new Vector3(0f, 1f, 1f), 0.15f).OnComplete(() =>
        {
            if (this == null)
            {
                return;
            }
            rewardImage.sprite = reward.sprite;
            rewardImage.color = reward.imageColor;
            amountText.text = reward.amount.ToString();
            cardBack.SetActive(false);
            cardFront.SetActive(true);
            transform.DOScale(Vector3.one, 0.15f);
        });
    }
}
