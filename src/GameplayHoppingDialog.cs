/*
 * Runs a best-of-three hopping match between the player's car and an opponent car, driving both
 * through CarManager. Opening the dialog starts an auto-start timeout that calls RoundSetup.
 * RoundSetup resets the heights and runs a five-second countdown, then StartRound starts the
 * opponent (a bot, or a replay of recorded stamps), a half-second UI refresh and the round clock.
 * When the clock reaches zero, EndRound stores both heights and PlayerWinCheck either ends the
 * match (rewards, then saving the player's stamps) or raises round and restarts the timeout.
 * timeToEndRound is the shared clock: it counts down, it is what gets recorded, and replayed
 * stamps are compared against it.
 */
using Facebook.Unity;
using Lean.Localization;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class GameplayHoppingDialog : BaseDialog
{
    public Text userNameText;
    public Text opponentNameText;
    public Text timeToEndGameText;
    public Text playerHeightText;
    public Text opponentHeightText;
    public Slider playerHeightSlider;
    public Slider opponentHeightSlider;
    /// <summary>
    /// Remaining round time in seconds. RoundSetup resets it to 20 every round, so 30 only holds
    /// before the first setup.
    /// </summary>
    public float timeToEndRound = 30f;
    /// <summary>
    /// 1-based round number, raised by PlayerWinCheck while nobody has two wins; only values 1 to 3
    /// select record and replay lists.
    /// </summary>
    public int round = 1;
    public GameObject roundPanel;
    /// <summary>
    /// One entry per finished round, read by PlayerWinCheck to count wins and fill the round
    /// panels.
    /// </summary>
    public List<HoppingRoundResult> roundsResults = new List<HoppingRoundResult>();

    public bool isOnline = false;

    public ProfilePanelView profileOpponent;

    /// <summary>
    /// Seconds before the next round starts by itself; StartPauseTimeout counts it down in
    /// one-second steps.
    /// </summary>
    public float timeoutdelay;
    public Text timeoutTimerText;
    public float currentTimeoutTime;
    public Coroutine TimeoutPauseCoroutine;

    public GameObject blockPushPanel;
    public Text StartCountDownText;
    /// <summary>
    /// Replaced in OnOpen by the shared onlineOpponentData object; its lastHoppingData lists hold
    /// the remaining-time stamps that the replay coroutine acts on.
    /// </summary>
    public OpponentHoppingData opponentHoppingData = new OpponentHoppingData();
    /// <summary>
    /// Collects the player's own remaining-time stamps per round; SaveLastHoppingResults stores it
    /// as LastHopping.
    /// </summary>
    public LastHoppingData playerCurrentHoppingData = new LastHoppingData();
    public Coroutine onlineOpponentHoppingCoroutine;
    /// <summary>
    /// Index of the next push-down stamp to replay (and below, of the next hop stamp); StartRound
    /// resets both to 0 each round.
    /// </summary>
    public int opponentDropDownCounter = 0;
    public int opponentHopCounter = 0;

    public GameObject winPanel;
    public GameObject losePanel;
    public GameObject tapToStartPanel;
    public Text rewardMoneyText;
    public Text rewardExpText;
    public RoundResultsPanel resultsPanel1;
    public RoundResultsPanel resultsPanel2;
    public RoundResultsPanel resultsPanel3;
    public Text nextRoundText;

    /// <summary>
    /// Decrements before displaying. With timeoutdelay 5 the label reads 4, 3, 2, 1, 0 one second
    /// apart, and RoundSetup runs after five seconds; a delay of 2.5 shows 1.5, 0.5, -0.5.
    /// WaitForSeconds uses scaled time, so the pause dialog's time scale all but halts this
    /// countdown.
    /// </summary>
    public IEnumerator StartPauseTimeout()
    {
        currentTimeoutTime = timeoutdelay;
        while (currentTimeoutTime > 0)
        {
            currentTimeoutTime--;
            timeoutTimerText.text = $"{LeanLocalization.GetTranslationText("Auto-Start :")} {currentTimeoutTime}";
            yield return new WaitForSeconds(1f);
        }
        RoundSetup();
    }

    public void StartPauseTimeoutCoroutine()
    {
        TimeoutPauseCoroutine = StartCoroutine(StartPauseTimeout());
    }

    /// <summary>
    /// Clears the label even when no timeout is running, and nulls the handle so a second stop
    /// skips StopCoroutine.
    /// </summary>
    public void StopPauseTimeoutCoroutine()
    {
        timeoutTimerText.text = String.Empty;
        if (TimeoutPauseCoroutine != null)
        {
            StopCoroutine(TimeoutPauseCoroutine);
            TimeoutPauseCoroutine = null;
        }
    }

    protected override void OnOpen(params object[] param)
    {
        // param[0] must be a boxed bool; it decides whether UpdateView shows the online username
        // or a bot name.
        isOnline = (bool)param[0];
        nextRoundText.text = $"{LeanLocalization.GetTranslationText("ROUND")} {round}";

        profileOpponent.isHoppingOponent = !isOnline;

        opponentHoppingData = GameEventsManager.ins.onlineOpponentData;

        StartPauseTimeoutCoroutine();        

        base.OnOpen(param);
    }

    public void RoundSetup()
    {
        // Stopping the timeout first means a setup triggered before the countdown ends cancels the
        // pending auto-start, so setup does not run twice for one round.
        StopPauseTimeoutCoroutine();
        roundPanel.SetActive(false);
        GameSceneController.ins.HoppingRoundRespawn();
        // Zeroing fixedMaxDistance clears last round's heights, which RoundUpdateCoroutine
        // displays and EndRound stores.
        CarManager.ins.PlayerCarController.fixedMaxDistance = 0;
        CarManager.ins.OpponentCarController.fixedMaxDistance = 0;
        CarManager.ins.PlayerCarController.CheckHeight = true;
        CarManager.ins.OpponentCarController.CheckHeight = true;
        UpdateView();
        // The clock holds at 20 through the countdown and only starts falling once CoroutineTimer
        // runs.
        timeToEndRound = 20f;
        roundPanel.SetActive(false);
        CarManager.ins.PlayerCarController.PlayAnimationHoppingpose();
        CarManager.ins.OpponentCarController.PlayAnimationHoppingpose();
        // StartRound is reached only through this countdown, five seconds later.
        StartCoroutine(StartRoundCountdownTimer());
    }

    public void StartRound()
    {
        // Reset so the replay reads each of this round's lists from index 0.
        opponentDropDownCounter = 0;
        opponentHopCounter = 0;

        // A replayed online opponent copies the saved LastHopping lists into the opponent data once,
        // in the first round; an empty or null round 3 list falls back to round 1.
        if (CarManager.ins.OpponentCarController.isBot && CarManager.ins.OpponentCarController.isOnlineOpponent)
        {
            // AddRange appends, so the later rounds copy an empty record: the first round filled
            // the lists.
            LastHoppingData oldData = round == 1 ? AssistantLocator.Get<ISettingsAssistant>().LastHopping : new LastHoppingData();
            // Copied stamps are appended after any entries the shared lists already hold.
            opponentHoppingData.lastHoppingData.HoppingSeconds1.AddRange(oldData.HoppingSeconds1);
            opponentHoppingData.lastHoppingData.HoppingSeconds2.AddRange(oldData.HoppingSeconds2);
            if (oldData.HoppingSeconds3 == null || oldData.HoppingSeconds3.Count == 0)
            {
                opponentHoppingData.lastHoppingData.HoppingSeconds3.AddRange(oldData.HoppingSeconds1);
            }
            else
            {
                opponentHoppingData.lastHoppingData.HoppingSeconds3.AddRange(oldData.HoppingSeconds3);
            }

            opponentHoppingData.lastHoppingData.PushDownSeconds1.AddRange(oldData.PushDownSeconds1);
            opponentHoppingData.lastHoppingData.PushDownSeconds2.AddRange(oldData.PushDownSeconds2);
            if (oldData.PushDownSeconds3 == null || oldData.PushDownSeconds3.Count == 0)
            {
                opponentHoppingData.lastHoppingData.PushDownSeconds3.AddRange(oldData.PushDownSeconds1);
            }
            else
            {
                opponentHoppingData.lastHoppingData.PushDownSeconds3.AddRange(oldData.PushDownSeconds3);
            }
            StartHoppingCoroutineOnlineOpponent();
        }
        else
        {
            CarManager.ins.OpponentCarController.BotHoppingStartCoroutine();
        }
        // Both coroutines last one round: the UI refresh stops once the clock is at or below zero,
        // and CoroutineTimer calls EndRound once.
        StartCoroutine(RoundUpdateCoroutine());
        StartCoroutine(CoroutineTimer());
    }

    /// <summary>
    /// Resets bars and labels to 0 for a new round. The player label stays "Player" unless a
    /// Facebook login supplies a name; offline, the opponent label is the translated bot name for
    /// hoppingOponentID.
    /// </summary>
    public override void UpdateView()
    {
        nextRoundText.text = $"{LeanLocalization.GetTranslationText("ROUND")} {round}";
        playerHeightSlider.value = 0;
        opponentHeightSlider.value = 0;
        playerHeightText.text = 0.ToString();
        opponentHeightText.text = 0.ToString();
        userNameText.text = "Player";
        if (isOnline)
        {
            opponentNameText.text = opponentHoppingData.Username;
        }
        else
        {
            string userName = BotsManager.ins.GetBotInfo(GameEventsManager.ins.hoppingOponentID).Name;
            opponentNameText.text = Lean.Localization.LeanLocalization.GetTranslationText(userName);
        }
        if (FB.IsLoggedIn)
        {
            userNameText.text = als.FBPlayerData.name;
        }
        // Heights above 200 fill the bar completely, while the number labels still show the full
        // value.
        playerHeightSlider.maxValue = 200f;
        opponentHeightSlider.maxValue = 200f;
        base.UpdateView();
    }

    public void Pause()
    {
        // Opens the pause pop-up only when it is not already open, so repeated back presses do not
        // stack it.
        var pauseDialog = _dialogManager.GetOpenedDialog<GameplayPauseDialog>();
        if (pauseDialog == null || !pauseDialog.IsOpened)
        {
            _dialogManager.Open<GameplayPauseDialog>(false, null);
        }
    }

    public string TimeToEndRound
    {
        // Whole minutes plus two-digit seconds: 19.7 remaining gives 0:19 because Seconds drops
        // the fraction.
        get { return string.Format("{0}:{1:D2}", TimeSpan.FromSeconds(timeToEndRound).Minutes, TimeSpan.FromSeconds(timeToEndRound).Seconds); }
    }

    public override void BackButtonActions()
    {
        Pause();
    }

    public IEnumerator StartRoundCountdownTimer()
    {
        // Pushing stays blocked through the five one-second steps and is released right before
        // StartRound.
        blockPushPanel.SetActive(true);
        StartCountDownText.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);

        StartCountDownText.text = $"{LeanLocalization.GetTranslationText("ROUND")} {round}";
        yield return new WaitForSeconds(1f);

        StartCountDownText.text = "3";
        yield return new WaitForSeconds(1f);

        StartCountDownText.text = "2";
        yield return new WaitForSeconds(1f);

        StartCountDownText.text = "1";
        yield return new WaitForSeconds(1f);

        StartCountDownText.text = LeanLocalization.GetTranslationText("GO!");
        StartCountDownText.gameObject.SetActive(false);
        blockPushPanel.SetActive(false);
        StartRound();
    }

    /// <summary>
    /// Appends the current remaining time to the current round's list; outside rounds 1 to 3
    /// nothing is kept. Stamps fall as the round goes on (e.g. 18.4, 12.0, 3.1), which is the order
    /// the replay expects.
    /// </summary>
    public void RecordHoppData()
    {
        if (round == 1)
        {
            playerCurrentHoppingData.HoppingSeconds1.Add(timeToEndRound);
        }
        if (round == 2)
        {
            playerCurrentHoppingData.HoppingSeconds2.Add(timeToEndRound);
        }
        if (round == 3)
        {
            playerCurrentHoppingData.HoppingSeconds3.Add(timeToEndRound);
        }
    }

    /// <summary>
    /// Same scheme as RecordHoppData, into the PushDownSeconds lists.
    /// </summary>
    public void RecordDownData()
    {
        if (round == 1)
        {
            playerCurrentHoppingData.PushDownSeconds1.Add(timeToEndRound);
        }
        if (round == 2)
        {
            playerCurrentHoppingData.PushDownSeconds2.Add(timeToEndRound);
        }
        if (round == 3)
        {
            playerCurrentHoppingData.PushDownSeconds3.Add(timeToEndRound);
        }
    }

    //Active when you play with another player in online
    //Plays oponent stored data to hop or push car down

    public void StartHoppingCoroutineOnlineOpponent()
    {
        onlineOpponentHoppingCoroutine = StartCoroutine(StartOpponentOnlineHopping());

    }

    public void StopHoppingCoroutineOnlineOpponent()
    {
        if (onlineOpponentHoppingCoroutine != null)
        {
            StopCoroutine(onlineOpponentHoppingCoroutine);
            onlineOpponentHoppingCoroutine = null;
        }
    }

    /// <summary>
    /// Each physics step fires at most one hop and one push-down for the current round. The next
    /// stamp fires once the clock has counted down to it, so 14.2 fires on the first step with
    /// timeToEndRound at or below 14.2. Stamps close together play out on successive steps. The
    /// loop never ends by itself; EndRound or GoToGarage stop it.
    /// </summary>
    public IEnumerator StartOpponentOnlineHopping()
    {
        while (true)
        {
            if (round == 1)
            {
                if (opponentHoppingData.lastHoppingData.HoppingSeconds1.Count > opponentHopCounter)
                {
                    if (opponentHoppingData.lastHoppingData.HoppingSeconds1[opponentHopCounter] >= timeToEndRound)
                    {
                        CarManager.ins.OpponentCarController.FrontHop();
                        opponentHopCounter += 1;
                    }
                }
                if (opponentHoppingData.lastHoppingData.PushDownSeconds1.Count > opponentDropDownCounter)
                {
                    if (opponentHoppingData.lastHoppingData.PushDownSeconds1[opponentDropDownCounter] >= timeToEndRound)
                    {
                        CarManager.ins.OpponentCarController.PushCarDown();
                        opponentDropDownCounter += 1;
                    }
                }
            }
            if (round == 2)
            {
                if (opponentHoppingData.lastHoppingData.HoppingSeconds2.Count > opponentHopCounter)
                {
                    if (opponentHoppingData.lastHoppingData.HoppingSeconds2[opponentHopCounter] >= timeToEndRound)
                    {
                        CarManager.ins.OpponentCarController.FrontHop();
                        opponentHopCounter += 1;
                    }
                }
                if (opponentHoppingData.lastHoppingData.PushDownSeconds2.Count > opponentDropDownCounter)
                {
                    if (opponentHoppingData.lastHoppingData.PushDownSeconds2[opponentDropDownCounter] >= timeToEndRound)
                    {
                        CarManager.ins.OpponentCarController.PushCarDown();
                        opponentDropDownCounter += 1;
                    }
                }
            }
            if (round == 3)
            {
                if (opponentHoppingData.lastHoppingData.HoppingSeconds3.Count > opponentHopCounter)
                {
                    if (opponentHoppingData.lastHoppingData.HoppingSeconds3[opponentHopCounter] >= timeToEndRound)
                    {
                        CarManager.ins.OpponentCarController.FrontHop();
                        opponentHopCounter += 1;
                    }
                }
                if (opponentHoppingData.lastHoppingData.PushDownSeconds3.Count > opponentDropDownCounter)
                {
                    if (opponentHoppingData.lastHoppingData.PushDownSeconds3[opponentDropDownCounter] >= timeToEndRound)
                    {
                        CarManager.ins.OpponentCarController.PushCarDown();
                        opponentDropDownCounter += 1;
                    }
                }
            }
            yield return new WaitForFixedUpdate();
        }

    }

    /// <summary>
    /// The first refresh comes 0.5 s after the round starts. Labels truncate heights, so 57.9 shows
    /// 57. It draws once more after the clock reaches zero and then stops.
    /// </summary>
    private IEnumerator RoundUpdateCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            timeToEndGameText.text = TimeToEndRound;

            playerHeightSlider.value = (CarManager.ins.PlayerCarController.fixedMaxDistance);
            opponentHeightSlider.value = (CarManager.ins.OpponentCarController.fixedMaxDistance);
            playerHeightText.text = ((int)CarManager.ins.PlayerCarController.fixedMaxDistance).ToString();
            opponentHeightText.text = ((int)CarManager.ins.OpponentCarController.fixedMaxDistance).ToString();

            if (timeToEndRound <= 0)
            {
                Debug.Log("round end");
                yield break;
            }
        }
    }

    private void EndRound()
    {
        // Heights are truncated to whole units before they are stored.
        roundsResults.Add(new HoppingRoundResult(round, (int)CarManager.ins.PlayerCarController.fixedMaxDistance,
                                        (int)CarManager.ins.OpponentCarController.fixedMaxDistance));
        // Uses the same bot-and-online test as StartRound to pick which opponent driver to stop.
        if (CarManager.ins.OpponentCarController.isBot && CarManager.ins.OpponentCarController.isOnlineOpponent)
        {
            StopHoppingCoroutineOnlineOpponent();
        }
        else
        {
            CarManager.ins.OpponentCarController.StopHopping();
        }
        PlayerWinCheck();
    }

    /// <summary>
    /// Counts wins over all recorded rounds; a round the player did not win counts for the
    /// opponent; a tie counts as a player win.
    /// </summary>
    public void PlayerWinCheck()
    {
        int playerWin = 0;
        int opponentWin = 0;

        foreach (HoppingRoundResult hr in roundsResults)
        {
            if (hr.IsPlayerWin())
            {
                playerWin++;
            }
            else
            {
                opponentWin++;
            }
        }

        // Two wins end the match; after 1–1, a third round decides.
        if (playerWin >= 2)
        {
            StopPauseTimeoutCoroutine();
            tapToStartPanel.SetActive(false);
            winPanel.SetActive(true);
            als.HoppingWinsCount++;
            AssistantLocator.Get<ISettingsAssistant>().Respect += 2;

            // With no bet, half the hopping experience is given; the int cast comes before the
            // division, so 25 gives 12. With a bet, the player gets twice the bet (50 returns 100)
            // plus full experience.
            if (GameEventsManager.ins.CurrentBet == 0)
            {
                rewardMoneyText.gameObject.SetActive(false);
                rewardExpText.text = ((int)GameEventsManager.ins.Gamebalance.expForHopping / 2).ToString();
                ManagerLocator.Get<ICreditsManager>().GiveReward(CurrencyItemID.EXPERIENCE, (int)GameEventsManager.ins.Gamebalance.expForHopping / 2, false, false);
            }
            else
            {
                ManagerLocator.Get<ICreditsManager>().GiveReward(CurrencyItemID.MONEY_CURRENCY_ITEM_ID, GameEventsManager.ins.CurrentBet * 2, false, false);
                ManagerLocator.Get<ICreditsManager>().GiveReward(CurrencyItemID.EXPERIENCE, ((int)GameEventsManager.ins.Gamebalance.expForHopping), false, false);
                rewardMoneyText.text = (GameEventsManager.ins.CurrentBet * 2).ToString();
                rewardExpText.text = (GameEventsManager.ins.Gamebalance.expForHopping).ToString();
            }
            // Stores the player's stamps from this match as LastHopping, the record StartRound
            // copies for a replayed opponent in round 1.
            SaveLastHoppingResults();
        }
        else if (opponentWin >= 2)
        {
            StopPauseTimeoutCoroutine();
            tapToStartPanel.SetActive(false);
            losePanel.SetActive(true);
            als.HoppingLoseCount++;
            SaveLastHoppingResults();
        }
        else
        {
            // No winner yet: the timeout will start the next round, and round is raised so
            // recording and replay switch to the next lists.
            StartPauseTimeoutCoroutine();
            tapToStartPanel.SetActive(true);
            round++;
            nextRoundText.text = $"{LeanLocalization.GetTranslationText("ROUND")} {round}";
        }

        // Each result fills the panel for its round number, so a match that ends after two rounds
        // leaves the third panel untouched.
        foreach (HoppingRoundResult hr in roundsResults)
        {
            if (hr.roundNumber == 1)
            {
                resultsPanel1.UpdateView(hr);
            }
            else if (hr.roundNumber == 2)
            {
                resultsPanel2.UpdateView(hr);
            }
            else if (hr.roundNumber == 3)
            {
                resultsPanel3.UpdateView(hr);
            }
        }

        roundPanel.SetActive(true);

    }

    public void GoToGarage()
    {
        // Stops the opponent's hopping before leaving the scene, using the same test as EndRound.
        if (CarManager.ins.OpponentCarController.isBot && CarManager.ins.OpponentCarController.isOnlineOpponent)
        {
            StopHoppingCoroutineOnlineOpponent();
        }
        else
        {
            CarManager.ins.OpponentCarController.StopHopping();
        }
        ManagerLocator.Get<INavigationManager>().To("Garage").Go();
        ManagerLocator.Get<IDialogManager>().CloseAllDialogs();
        ManagerLocator.Get<IDialogManager>().Open<GarageSelectCarDialog>();

    }

    public void SaveLastHoppingResults()
    {
        playerCurrentHoppingData.CarID = CarManager.ins.currentCarData.carID;
        playerCurrentHoppingData.CarGarageID = CarManager.ins.currentCarData.GarageID;
        AssistantLocator.Get<ISettingsAssistant>().LastHopping = playerCurrentHoppingData;
        SyncManager.ins.Autosync();
    }

    public IEnumerator CoroutineTimer()
    {
        // Counts down by scaled frame time, so pausing slows it almost to a stop; the frame that
        // crosses zero calls EndRound once and ends the loop.
        while (timeToEndRound > 0)
        {
            timeToEndRound -= Time.deltaTime;

            if (timeToEndRound <= 0)
            {
                EndRound();
                Debug.Log("TimerRoundEnd");
                yield break;
            }

            yield return null;
        }
    }

}
