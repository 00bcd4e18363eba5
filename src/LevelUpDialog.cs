/*
 * Plays the level-up animation and hands out level-based rewards. On open, it may ask for a rating
 * and may give a car once the next level reaches 25. Then it shrinks the old level number while
 * the fill images tween to full over one second. When the ellipse fill ends, a sound plays and the
 * next level number grows back in. Closing the dialog opens the gift selection.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LevelUpDialog : BasePopUpDialog
{
	public Text levelText;
	public Image fillImageElipse;
	public Image fillImage1;
	public Image fillImage2;
	public Image fillImage3;
	public Image fillImage4;

	/// <summary>
	/// The gift dialog is opened before the base close runs.
	/// </summary>
	public override void OnDialogClose ()
	{
		ManagerLocator.Get<IDialogManager> ()
			.Open<SelectGiftDialog> (false, null, Lean.Localization.LeanLocalization.GetTranslationText ("New Level Gift"));
		base.OnDialogClose ();
	}

	protected override void OnOpen (params object[] param)
	{
		var currLevelNumber = GameManager.ins.GetCurrentLevel();

		// The level being reached is the current level plus one: from level 2 the player reaches
		// 3, so the rating dialog opens. RateUsShowed is not set here.
		if ((currLevelNumber + 1) >= 3 && !AssistantLocator.Get<ISettingsAssistant>().RateUsShowed)
		{
			_dialogManager.Open<RateUsDialog>(false);
		}

		// The flag is set right after the car is given, so any later level-up skips this block.
		if ( !AssistantLocator.Get<ISettingsAssistant> ().HasGift25LvlCar 
			&& (currLevelNumber + 1) >=25 )
		{
			CarManager.ins.GiveCarById ("CherryPie", null);
			AssistantLocator.Get<ISettingsAssistant> ().HasGift25LvlCar = true;
		}


		levelText.text = currLevelNumber.ToString();
		levelText.transform.DOScale (0, 1);
		// Only the ellipse tween has a completion step, so the text changes when that fill is
		// full, one second in.
		DOTween.To (() => fillImageElipse.fillAmount, x => fillImageElipse.fillAmount = x, 1f, 1f).OnComplete (() => {
			
			AudioManager.CreatePlayAudioObject (AudioManager.ins.sfxLevelUp, false);
			levelText.text = (currLevelNumber+1).ToString();
			levelText.transform.DOScale (1, 0.5f);
		});

		DOTween.To (() => fillImage1.fillAmount, x => fillImage1.fillAmount = x, 1f, 1f);
		DOTween.To (() => fillImage2.fillAmount, x => fillImage2.fillAmount = x, 1f, 1f);
		DOTween.To (() => fillImage3.fillAmount, x => fillImage3.fillAmount = x, 1f, 1f);
		DOTween.To (() => fillImage4.fillAmount, x => fillImage4.fillAmount = x, 1f, 1f);


		base.OnOpen (param);
	}
}
