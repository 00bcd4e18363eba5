/*
 * Gift card screen. OnOpen shows the optional first parameter as the title. GetGiftReward locks
 * the cards, shows the close button and picks money, gold or experience at random. It grants the
 * reward after 0.6 s and returns the sprite, amount and tint for display.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class SelectGiftDialog : BasePopUpDialog
{
	public Color goldColor;

	public Sprite experienceSprite;
	public Sprite goldSprite;
	public Sprite moneySprite;

	public Text titleText;


	public List<GiftCardAnimation> cards;

	public Button closeButton;

    protected override void OnOpen(params object[] param)
    {
		string title = "";

		// With no parameter, the title is empty.
		if (param.Length>0)
			title = (string)param[0];

		titleText.text = title;

        base.OnOpen(param);
    }

	public void DisableAllCards ()
	{
		foreach(GiftCardAnimation g in cards)
		{
			g.DisableRaycasts ();
		}
	}

	public GiftRewardData GetGiftReward()
	{
		closeButton.gameObject.SetActive (true);

		DisableAllCards ();

		// The int Random.Range excludes its maximum, so rnd is 0, 1 or 2.
		int rnd = UnityEngine.Random.Range(0, 3);
		int amount = 0;
		switch(rnd)
		{
		case 0:
			// Money is 1000 to 5000 in steps of 1000; a roll of 3 gives 3000.
			amount = 1000 * Random.Range (1,6);
			ManagerLocator.Get<ICreditsManager>().GiveRewardWithDelay(0.6f, CurrencyItemID.MONEY_CURRENCY_ITEM_ID, amount, false);
			return new GiftRewardData (moneySprite, amount);
		case 1:
			// Gold is 1 to 10.
			amount = UnityEngine.Random.Range (1,11);
			ManagerLocator.Get<ICreditsManager>().GiveRewardWithDelay(0.6f, CurrencyItemID.GOLD_CURRENCY_ITEM_ID, amount, false);
			return new GiftRewardData (goldSprite, amount, goldColor);
		case 2:
			// Experience is 500 to 999.
			amount = UnityEngine.Random.Range (500,1000); 
			ManagerLocator.Get<ICreditsManager>().GiveRewardWithDelay(0.6f, CurrencyItemID.EXPERIENCE, amount, false);
			return new GiftRewardData (experienceSprite, amount);
		}

		// The switch covers every value Range(0, 3) can return, so this line is not reached.
		return null;
	}
}

/// <summary>
/// Display data for a gift; the two-argument constructor uses a white tint.
/// </summary>
public class GiftRewardData{
	public Sprite sprite;
	public Color imageColor;
	public int amount;

	public GiftRewardData (Sprite sprite, int amount, Color color)
	{
		this.sprite = sprite;
		this.amount = amount;
		this.imageColor = color;
	}

	public GiftRewardData (Sprite sprite, int amount)
	{
		this.sprite = sprite;
		this.amount = amount;
		this.imageColor = Color.white;
	}
}
