/*
 * Pairs a currency with an amount; the int argument becomes an ObscuredInt by implicit conversion.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class EventReward
{
    public CurrencyItemID itemID;
    public ObscuredInt amount;

    public EventReward(CurrencyItemID itemID, int amount)
    {
        this.itemID = itemID;
        this.amount = amount;
    }
}
