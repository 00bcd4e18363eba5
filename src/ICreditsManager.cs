/// <summary>
/// The only way the player's balances change.
/// </summary>
public interface ICreditsManager
{
    int Gold { get; }
    void TakeCurrency(string currencyItemId, int amount);
    void TakeCurrency(CurrencyItemID currencyItemId, int amount);
    void GiveCurrency(string currencyItemId, int amount);
    void GiveCurrency(CurrencyItemID currencyItemId, int amount);
    /// <summary>
    /// Gives an event reward; doubled rewards (a watched ad) count twice, respect excepted.
    /// </summary>
    void GiveReward(CurrencyItemID currencyItemId, int amount, bool doubled, bool showDialog = false);
    void GiveRewardWithDelay(float delay, CurrencyItemID currencyItemId, int amount, bool doubled);
}
