/*
 * Changes the player's currencies. Every give or take ends in Add, which writes Money, Gold or
 * Respect to the settings assistant, or passes experience to GameManager, and then tells UIManager
 * that something changed. String ids are parsed to CurrencyItemID first. A delayed reward runs as
 * a coroutine on UIManager.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the balances in the settings assistant; experience goes through GameManager so a new level
/// is shown.
/// </summary>
public class CreditsManager : ICreditsManager, IManager
{
    private readonly ISettingsAssistant _settings;

    public CreditsManager(ISettingsAssistant settings)
    {
        _settings = settings;
    }

    public int Gold
    {
        get { return _settings.Gold; }
    }

    public void TakeCurrency(string currencyItemId, int amount)
    {
        TakeCurrency(Parse(currencyItemId), amount);
    }

    public void TakeCurrency(CurrencyItemID currencyItemId, int amount)
    {
        // Taking adds the negated amount, so TakeCurrency(MONEY, 300) on a balance of 1000 leaves
        // 700.
        Add(currencyItemId, -amount);
    }

    public void GiveCurrency(string currencyItemId, int amount)
    {
        GiveCurrency(Parse(currencyItemId), amount);
    }

    public void GiveCurrency(CurrencyItemID currencyItemId, int amount)
    {
        Add(currencyItemId, amount);
    }

    public void GiveReward(CurrencyItemID currencyItemId, int amount, bool doubled, bool showDialog = false)
    {
        // Respect is never doubled. A doubled reward of 50 gold gives 100, but a doubled reward of
        // 50 respect gives 50.
        if (doubled && currencyItemId != CurrencyItemID.RESPECT)
        {
            amount *= 2;
        }
        Add(currencyItemId, amount);
    }

    public void GiveRewardWithDelay(float delay, CurrencyItemID currencyItemId, int amount, bool doubled)
    {
        // WaitForSeconds counts scaled time, so a zero time scale holds the reward back. The
        // coroutine also stops if UIManager's game object is deactivated or destroyed.
        UIManager.ins.StartCoroutine(GiveLater(delay, currencyItemId, amount, doubled));
    }

    private IEnumerator GiveLater(float delay, CurrencyItemID currencyItemId, int amount, bool doubled)
    {
        yield return new WaitForSeconds(delay);
        GiveReward(currencyItemId, amount, doubled);
    }

    private void Add(CurrencyItemID currencyItemId, int amount)
    {
        switch (currencyItemId)
        {
            case CurrencyItemID.MONEY_CURRENCY_ITEM_ID:
                _settings.Money += amount;
                break;
            case CurrencyItemID.GOLD_CURRENCY_ITEM_ID:
                _settings.Gold += amount;
                break;
            case CurrencyItemID.RESPECT:
                _settings.Respect += amount;
                break;
            case CurrencyItemID.EXPERIENCE:
                GameManager.ins.GiveExperience(amount);
                break;
        }
        // Runs for every id, including one with no case above, which changes no balance.
        UIManager.ins.Changed();
    }

    private static CurrencyItemID Parse(string currencyItemId)
    {
        // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not in
        // CurrencyItemID.
        return (CurrencyItemID)Enum.Parse(typeof(CurrencyItemID), currencyItemId);
    }
}
