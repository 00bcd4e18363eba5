/*
 * Runs a "repeat after the bot" dance mode. On open it takes the last spawned player and bot cars,
 * locks both with the handbrake and engine off, and starts wave 1. Wave N builds N random moves;
 * BotShowing plays a countdown and the bot's sequence, then reveals the player's buttons and
 * starts a 10-second timer. Each press is compared with the next expected move: a correct one
 * advances and restarts the timer, or starts the next wave after the last move, while a wrong
 * press or timeout ends the game. GameOver opens the results dialog, and CalculateRewards fills
 * the selected event's rewards from correct moves and cleared waves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Lean.Localization;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System.Linq;
using DG.Tweening;

public class GameplayRepeatorDialog : BaseDialog
{
    public Text waveText;
    
    public Text movesText;
    
    /// <summary>
    /// Seconds accumulated in Update until gameOver is set, reported in the results.
    /// </summary>
    public float totalPlayTime = 0;
    
    public CanvasGroup timerPanel;
    
    public Text timerText;
    
    public Text ScreenMessageText;


    /// <summary>
    /// Sequence for the current wave; currentMove indexes the move the player must press next.
    /// </summary>
    public List<DanceMoves> botsMoves;
    
    public BaseCarController botCar;
    public BaseCarController playerCar;

    public List<HopButton> hopButtons;
    
   
    
    /// <summary>
    /// Incremented at the start of every wave, so waves actually cleared equal waveNumber − 1.
    /// </summary>
    public ObscuredInt waveNumber = 0;
    
    /// <summary>
    /// Set equal to waveNumber, so wave 3 has 3 moves.
    /// </summary>
    public ObscuredInt waveMovesCount = 2;
    
    //Add for leanlocalization
    public string[] phrasesCorrect = new[]{"GOOD!","COOL!","SUPER!","AWESOME!","LEGENDARY!"};
    
    public CanvasGroup playerButtons;    

    public int movesMultipler = 2;
    
    public ObscuredInt currentMove = 0;


    public float timeToEndMove = 10f;


    public Color wrongColor;
    public Color correctColor;
    

    public ObscuredInt totalCountCorrectMoves;

    private bool gameOver;

    /// <summary>
    /// waveNumber is reset before StartNewWave so the first wave is always wave 1.
    /// </summary>
    protected override void OnOpen(params object[] param)
    {
        playerCar = CarManager.ins.lastSpawnedCar.GetComponent<BaseCarController>();
        botCar = CarManager.ins.lastSpawnedBot.GetComponent<BaseCarController>();
        
        playerCar.Handbrake(true);
        botCar.Handbrake(true);
        
        playerCar.ActiveCarEngine(false);
        botCar.ActiveCarEngine(false);
        
        base.OnOpen(param);
        waveNumber = 0;
        StartNewWave();
    }
    
    //Calculate play time for score
    private void Update()
    {
        if (!gameOver)
        {
            totalPlayTime += Time.deltaTime;
        }
    }
    
    
    /// <summary>
    /// The bot car hops with the expected move on every press, so both cars move together. A
    /// correct press advances progress; a wrong one stops the timer, hides the buttons and ends the
    /// game.
    /// </summary>
    public void PlayerPushButton(DanceMoves danceMove)
    {
        playerCar.Hop(danceMove);
        botCar.Hop(botsMoves[(int)currentMove]);
        if (danceMove == botsMoves[(int) currentMove])
        {
            AnimatedScreenMessage(LeanLocalization.GetTranslationText(phrasesCorrect[Random.Range(0,phrasesCorrect.Length)]),correctColor);
            
            Debug.Log("<color=green> GOOD MOVE :  </color>" + danceMove);
            currentMove++;
            totalCountCorrectMoves++;
            UpdateView(); 
            
            // Finishing the sequence starts the next wave; BotShowing stops the running timer.
            if (currentMove >= botsMoves.Count)
            {
                    Debug.Log("Start new wave");
                    StartNewWave();
                
            }
            else
            {
                //START PLAY TIMER
                if (UpdateTimerCoroutine != null)
                {
                    timerPanel.alpha = 0;
                    StopCoroutine(UpdateTimerCoroutine);
                }
                
                // Restarting the timer gives each correct press a fresh 10 seconds for the next
                // move.
                UpdateTimerCoroutine = StartCoroutine(CoroutineTimer());
            }
            
            
        }
        else
        {
            //STOP PLAY TIMER
            if (UpdateTimerCoroutine != null)
            {
                timerPanel.alpha = 0;
                StopCoroutine(UpdateTimerCoroutine);
            }

            
            AnimatedScreenMessage(LeanLocalization.GetTranslationText("WRONG_MOVE"),wrongColor);
            
            HidePlayerButtonsPanel();
            // GameOver is delayed one second so the "wrong move" message can be seen first.
            Invoke("GameOver",1);
        }
    }
    

    /// <summary>
    /// Formats as m:ss, e.g. 9.4 s shows "0:09".
    /// </summary>
    public string TimeToEndMove
    {
        get
        {
            return $"{TimeSpan.FromSeconds(timeToEndMove).Minutes}:{ TimeSpan.FromSeconds(timeToEndMove).Seconds:D2}";
        }
    }

    /// <summary>
    /// Reports waveNumber − 1 because the current wave was failed: failing wave 4 reports 3 waves.
    /// </summary>
    public void GameOver()
    {
        gameOver = true;
        _dialogManager.Open<GameOverRepeatorDialog>(false,null, new RepeatorResults(totalCountCorrectMoves, waveNumber-1, totalPlayTime));
        CalculateRewards();
    }

    public void CalculateRewards()
    {
        GameEventsManager.ins.selectedEvent.rewards.Clear();

        // Gold is granted only when at least 6 waves were cleared, i.e. the player failed on wave
        // 7 or later.
        if (waveNumber - 1 >= 6)
        {
            
            GameEventsManager.ins.selectedEvent.rewards.Add(new EventReward(CurrencyItemID.GOLD_CURRENCY_ITEM_ID, (int)GameEventsManager.ins.Gamebalance.goldWinCount));
        }

        
        
        // Money and experience scale with correct moves: 12 moves at 5 per move give 60.
        GameEventsManager.ins.selectedEvent.rewards.Add(new EventReward(CurrencyItemID.MONEY_CURRENCY_ITEM_ID,(int)totalCountCorrectMoves * (int)GameEventsManager.ins.Gamebalance.moneyForDanceRepeatMove));
        GameEventsManager.ins.selectedEvent.rewards.Add(new EventReward(CurrencyItemID.EXPERIENCE,(int)totalCountCorrectMoves * (int)GameEventsManager.ins.Gamebalance.expForDanceRepeatMove));
        GameEventsManager.ins.selectedEvent.rewards.Add(new EventReward(CurrencyItemID.RESPECT,1));
        
        
        
        
        
        
        _dialogManager.Open<RewardsDialog>(false,null);

    }


    public Coroutine UpdateTimerCoroutine;
    
    public Text StartCountDownText;
    
    /// <summary>
    /// Counts down per frame from 10 s, regardless of the field's earlier value. On reaching zero
    /// it shows the timeout message, hides the buttons and calls GameOver immediately, without the
    /// delay used for wrong moves.
    /// </summary>
    public IEnumerator CoroutineTimer()
    {
        timerPanel.alpha = 1;
        timeToEndMove = 10;
        while (timeToEndMove>0)
        {
            timeToEndMove -= Time.deltaTime;
            timerText.text = TimeToEndMove;
            if (timeToEndMove <= 0)
            {
                AnimatedScreenMessage(LeanLocalization.GetTranslationText("TIME OUT!"),wrongColor);
                HidePlayerButtonsPanel();

                GameOver();
                
                yield break;
            }
            yield return null;
        }
    }

    public void ShowPlayerButtonsPanel()
    {
        playerButtons.alpha = 1;
        playerButtons.blocksRaycasts = true;
    }

    public void HidePlayerButtonsPanel()
    {
        playerButtons.alpha = 0;
        playerButtons.blocksRaycasts = false;
    }



    public void Pause()
    {
        var dialog = _dialogManager.GetOpenedDialog<GameplayPauseDialog>();
        if (dialog == null || !dialog.IsOpened)
        {
            this._dialogManager.Open<GameplayPauseDialog>();
        }
    }

    
    
    public override void BackButtonActions()
    {
        Pause();
    }
    
    public void AnimatedScreenMessage(string value,Color color)
    {
        // Killing the previous "ScreenMessage" tween lets a new message restart from scale zero;
        // it grows to full size over 1 s and shrinks back.
        DOTween.Kill("ScreenMessage");
        ScreenMessageText.color = color;
        ScreenMessageText.transform.localScale = Vector3.zero;
        ScreenMessageText.transform.DOScale(1,1).SetLoops(2,LoopType.Yoyo).SetId("ScreenMessage");
        ScreenMessageText.text = value;
    }

    public void AnimatedScreenMessage(string value)
    {
      AnimatedScreenMessage(value,Color.white);
    }
    
    
    public void BotButtonsShowAndPushAnimation(DanceMoves move)
    {
        // hopButtons must contain an entry for every move produced by StartNewWave, since First
        // throws when none matches.
        var hop = hopButtons.First(f => f.Move.Equals(move));
        
        hop.buttonCanvasGroup.transform.DOScale(1, 0.5f).SetLoops(2, LoopType.Yoyo);
    }
    
    public void StartNewWave()
    {
        waveNumber++;
        waveMovesCount = waveNumber;
        currentMove = 0;
        botsMoves.Clear();
        
        for (int i = 0; i < waveMovesCount; i++)
        {
            // Random.Range's int max is exclusive, so the values are 1 to 5 cast to DanceMoves.
            botsMoves.Add((DanceMoves)Random.Range(1,6));
        }
        HidePlayerButtonsPanel();
        
        StartCoroutine(BotShowing());
        UpdateView();
    }

    /// <summary>
    /// Buttons stay hidden for 0.5 + 4 × 0.6 = 2.9 s of intro, then for 1 s per bot move; the
    /// player's timer starts only after the whole sequence has played.
    /// </summary>
    public IEnumerator BotShowing()
    {
        if (UpdateTimerCoroutine != null)
        {
            timerPanel.alpha = 0;
            StopCoroutine(UpdateTimerCoroutine);
        }
        StartCountDownText.gameObject.SetActive(true);
        
        StartCountDownText.text = "";
        yield return new WaitForSeconds(0.5f);
        StartCountDownText.text = $"{LeanLocalization.GetTranslationText("WAVE")} {waveNumber}";
        yield return new WaitForSeconds(0.6f);
        
        StartCountDownText.text = "3";
        yield return new WaitForSeconds(0.6f);
        StartCountDownText.text = "2";
        yield return new WaitForSeconds(0.6f);
        StartCountDownText.text = "1";
        yield return new WaitForSeconds(0.6f);
        StartCountDownText.text = LeanLocalization.GetTranslationText("GO!");
        StartCountDownText.gameObject.SetActive(false);
        int counter = 0;
        
        while (counter < botsMoves.Count)
        {
            BotButtonsShowAndPushAnimation(botsMoves[counter]);
            botCar.Hop(botsMoves[counter]);
            counter++;
            yield return new  WaitForSeconds(1f);
        }
        
        ShowPlayerButtonsPanel();

        
        if (UpdateTimerCoroutine != null)
        {
            StopCoroutine(UpdateTimerCoroutine);
        }

        UpdateTimerCoroutine = StartCoroutine(CoroutineTimer());

        
        yield break;
    }
    


    public void PlayerRepeating()
    {
        
    }
    
    /// <summary>
    /// Shows the wave number and progress such as "2/5" before the base refresh.
    /// </summary>
    public override void UpdateView()
    {
        waveText.text = waveNumber.ToString();
        movesText.text = $"{(int)currentMove}/{botsMoves.Count}";
        base.UpdateView();
    }
}

[System.Serializable]
public class HopButton
{
    /// <summary>
    /// Looked up by BotButtonsShowAndPushAnimation to find which button to pulse.
    /// </summary>
    public DanceMoves Move;
    public CanvasGroup buttonCanvasGroup;
}
