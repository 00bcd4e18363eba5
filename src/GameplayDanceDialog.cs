/*
 * Runs a rhythm dance round. When enabled it aims its canvas at the dance UI camera, shows the
 * tap-to-start panel and the panel for the selected event's control mode, hooks SpawnItem to the
 * spawner's SpawnElement event and takes the player's car. StartDance hides the start panel and
 * runs DanceUpdate, which sets gameStarted so spawns are accepted and counts the remaining time
 * down once per second. Presses go through PlayerPushButton, which judges the oldest spawned
 * classic item and calls Hit. Hit and Miss keep a temporary score, a chain of hits and a
 * multiplier; Miss banks the temporary score times the multiplier into score. When time runs out
 * the rest is banked, a DanceResult is built, rewards are written into the selected event and the
 * win dialog opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

using Debug = UnityEngine.Debug;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;



public class GameplayDanceDialog : BaseDialog
{
    public GameObject tapToStartPanel;
    public GameObject classicModePanel;
    public GameObject simpleModePanel;
    public GameObject showModePanel;
    public int allBeatsCount;
    public ObscuredInt score;
    public ObscuredInt temporaryScore;
    /// <summary>
    /// Starts at 1, Hit raises it by one per completed chain up to maxMultiplerLevel, and Miss
    /// resets it to 1; it multiplies temporaryScore whenever that score is banked.
    /// </summary>
    public ObscuredInt multiplerLevel = 1;
    
    //ClassicDance
    public Image classicDanceIndicator;
    private BaseCarController playerCar;
    public Text percentsTextAnimation;

    

    
    public ParticleSystem particlesIndicator;
    public Color indicatorColorBlue;
    public Color indicatorColorRed;
    /// <summary>
    /// PlayerPushButton treats element 0 as the item due next and removes it after each press.
    /// </summary>
    public List<ClassicDanceItem> SpawnedButtonsArray;
    
    //Settings
    public float indicatorDuration = 0.8f;
    public float classicDanceSpawnInterval = 1.2f;
    private float textShowDuration = 0.5f;
    public int maxMultiplerLevel = 5;
    public int chainLenghtForMultipler = 10;

    /// <summary>
    /// The player's car always hops, whatever the result. The item at index 0 is judged: if there
    /// is none, only the red indicator plays. A percentage of zero or less counts as a miss on the
    /// item. A matching move is a hit worth that percentage. A wrong move only plays the item's
    /// skip animation, without the red indicator or a call to Miss here.
    /// </summary>
    internal void PlayerPushButton(DanceMoves move)
    {
        //Hop by player always
      
        playerCar.Hop(move);
        ClassicDanceItem hitedButton = null;
        if (SpawnedButtonsArray.Count > 0 && SpawnedButtonsArray[0] != null)
        { 
            hitedButton = SpawnedButtonsArray[0];
        }

        if (hitedButton == null)
        {
            IndicatorAnimation(indicatorColorRed);
        }
        else
        {
            // This value is shown as "N%" text and, through Hit, is added to hitsAccuracy for the
            // average accuracy.
            var perced = hitedButton.GetPersentage();
            if (perced <= 0)
            {
                hitedButton.Miss();
                IndicatorAnimation(indicatorColorRed);
                hitedButton.MissSkipAnimation();
            }
            else if (hitedButton.move == move)
            {
                IndicatorAnimation(indicatorColorBlue, true);
                
                PercentsTextAnimation(perced);
                Hit(perced);
                //Button animation
                hitedButton.PushAnimation();
            }
            else
            {
                hitedButton.MissSkipAnimation();
            }
        }
        
        // Removing after every press means each press consumes one item, whether it was a hit, too
        // late or the wrong move.
        SpawnedButtonsArray.Remove(hitedButton);
    }
    
    /// <summary>
    /// The text restarts centred and fully transparent, fades in while rising 50 local units over
    /// textShowDuration (0.5 s), then fades out over another 0.5 s, about one second in all.
    /// </summary>
    public void PercentsTextAnimation(int val)
    {
        percentsTextAnimation.transform.localPosition = Vector3.zero;
        percentsTextAnimation.color = new Color(1, 1, 1, 0);
        percentsTextAnimation.text = $"{val}%";
        DOTween.ToAlpha(() => percentsTextAnimation.color, x => percentsTextAnimation.color = x, 1f, textShowDuration);
        percentsTextAnimation.transform.DOLocalMoveY(50, textShowDuration).OnComplete(() =>
        {
            DOTween.ToAlpha(() => percentsTextAnimation.color, x => percentsTextAnimation.color = x, 0f, textShowDuration);
        });
 
    }


    public void IndicatorAnimation(Color indicatorColor, bool particles = false)
    {
        // Killing the tweens tagged "Indicator" first lets rapid presses restart the pulse from
        // scale zero instead of stacking tweens. The yoyo pulse grows to 1.3 over 0.8 s and
        // shrinks back, 1.6 s in total.
        DOTween.Kill("Indicator");
        classicDanceIndicator.transform.transform.localScale = Vector3.zero;
        classicDanceIndicator.color = indicatorColor;
        classicDanceIndicator.transform.DOScale(1.3f, indicatorDuration)
            .SetLoops(2, LoopType.Yoyo).SetId("Indicator");

        if (particles)
        {
            particlesIndicator.Play();
        }
    }
    
    
    
    
    


    
    protected override void OnOpen(params object[] param)
    {
        base.OnOpen(param);
    }

    public List<ShowDanceItem> danceShowItems;
    public List<ClassicDanceItem> danceClassicItems;
    public int CalculateAllBeats()
    {
        int summBeats = 0;

        return summBeats;
    }
    
    
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps SpawnItem attached only while the
    /// dialog is enabled.
    /// </summary>
    public void OnEnable()
    {
        canvas.worldCamera = GameSceneController.ins.GetDanceUICamera();
        tapToStartPanel.gameObject.SetActive(true);
        classicModePanel.SetActive(GameEventsManager.ins.selectedEvent.danceControll == DanceControl.CLASSIC);
        showModePanel.SetActive(GameEventsManager.ins.selectedEvent.danceControll == DanceControl.SHOW);

        spawner = GetComponent<MusicalItemsSpawnManager>();
        if (spawner != null)
        {
            spawner.SpawnElement += SpawnItem;
        }
        
        playerCar = CarManager.ins.lastSpawnedCar.GetComponent<BaseCarController>();
    }

    public void OnDisable()
    {
        if (spawner != null)
        {
            spawner.SpawnElement -= SpawnItem;
        }
    }

    /// <summary>
    /// Remaining seconds are the event's play time minus the music's current position, e.g. 120 −
    /// 15.4 = 104.6.
    /// </summary>
    public void ClaculateTimeToEndGame()
    {
        GameEventsManager.ins.timeToEndGame = GameEventsManager.ins.curPlayTime - MusicManager.ins.source.time;
    }

    /// <summary>
    /// The countdown subtracts one whole second per iteration, so a fractional value such as 104.6
    /// runs 105 times and ends at −0.4. eventPlayTime keeps the starting value for the result.
    /// percentsOfHits is refreshed once per iteration, and the last value goes into the result.
    /// </summary>
    private IEnumerator DanceUpdate()
    {
        gameStarted = true;
        ClaculateTimeToEndGame();
        CarManager.ins.PlayerCarController.Handbrake(true);
        GameEventsManager.ins.eventPlayTime = GameEventsManager.ins.timeToEndGame;
        while (GameEventsManager.ins.timeToEndGame > 0)
        {
            percentsOfHits = CalculateHitPercent();
            timeToEndGameText.text = GameEventsManager.ins.TimeToEndGame;
            percentOfHitsSlider.value = percentsOfHits;
            percentOfHitsText.text = $"{(int)(percentsOfHits*100)}%";
            GameEventsManager.ins.timeToEndGame--;
            yield return new WaitForSeconds(1);
        }

        gameStarted = false;
        // Whatever temporary score is left at the end is banked exactly as Miss would bank it.
        score += temporaryScore * multiplerLevel;
        DanceResult danceResult = new DanceResult(score,(int)(percentsOfHits*100),(int)accuracy,GameEventsManager.ins.eventPlayTime);

        CalculationRewards(danceResult);
        _dialogManager.CloseAllDialogs();
        _dialogManager.Open<WinDialog>(false,null,danceResult);
        
        Debug.Log("Game End");
        

    }

    /// <summary>
    /// Clears the selected event's reward list and refills it. perMinutes is TimeSpan's minute
    /// component (0–59) plus one, so 150 s gives 2 + 1 = 3.
    /// </summary>
    public void CalculationRewards(DanceResult result)
    {
        List<EventReward> rewards = GameEventsManager.ins.selectedEvent.rewards;
        rewards.Clear();
        var perMinutes = TimeSpan.FromSeconds((float)result.playTime).Minutes + 1;
        var expForPlayTime = (int)GameEventsManager.ins.Gamebalance.expForPlayMinutes * perMinutes;
        // Integer division counts whole hundreds of score: 250 gives 2, 99 gives 0.
        var expForScore = (int)GameEventsManager.ins.Gamebalance.expForHundredScore * ((int)result.score / 100);

        var moneyForPlayTime = (int)GameEventsManager.ins.Gamebalance.moneyForPlayMinutes * perMinutes;
        var moneyForScore = (int)GameEventsManager.ins.Gamebalance.moneyForHundredScore * ((int)result.score / 100);

        // Location multipliers scale the summed amounts, and the result is truncated to int.
        var moneyReward = (int)((moneyForScore + moneyForPlayTime)*GameEventsManager.ins.selectedEvent.locationData.locationMultiplerMoney);
        var expReward = (int)((expForScore + expForPlayTime)*GameEventsManager.ins.selectedEvent.locationData.locationMultiplerExperience);

        // Gold uses full minutes only: with 4 minutes and goldForMinutes of 2, the reward is 2
        // gold. Below the threshold no gold entry is added.
        if (perMinutes - 1 >= GameEventsManager.ins.Gamebalance.goldForMinutes)
        {
            var goldReward = (int)((perMinutes - 1) / GameEventsManager.ins.Gamebalance.goldForMinutes);
            rewards.Add(new EventReward(CurrencyItemID.GOLD_CURRENCY_ITEM_ID, goldReward));
        }

        
        // Money, experience and one respect are added on every call, even when the amounts are
        // zero.
        rewards.Add(new EventReward(CurrencyItemID.MONEY_CURRENCY_ITEM_ID,moneyReward));
        rewards.Add(new EventReward(CurrencyItemID.EXPERIENCE,expReward));
        rewards.Add(new EventReward(CurrencyItemID.RESPECT,1));

    }
    



    //AccuracyAnd Hits
    public Text percentOfHitsText;
    public float percentsOfHits = 0;
    public Text scoreText;
    public Text tempScoreText;
    public Text tempScoreMultiplerText;
    public Text timeToEndGameText;
    public Slider percentOfHitsSlider;
    
    //Slider from old dance
    public Text percentOfAccuracyText;
    public Slider percentOfAccuracySlider;

    private MusicalItemsSpawnManager spawner;

    public bool gameStarted = false;
    public int spawnedItemsCount = 0;
    public DanceMoves CurrentSpawnedDanceMove;
    /// <summary>
    /// Returns a 0–1 fraction, e.g. 7 hits of 10 spawned give 0.7, shown as 70%. It returns 0
    /// before anything spawns so the division never divides by zero.
    /// </summary>
    public float CalculateHitPercent()
    {
        if (spawnedItemsCount != 0)
        { 
            return (float)hitsCount / (float)spawnedItemsCount;
        }

        return 0;
    }



    public void StartDance()
    {
        tapToStartPanel.SetActive(false);
        StartCoroutine(DanceUpdate());
    }
    /// <summary>
    /// Ignored until DanceUpdate sets gameStarted. Ordering by a fresh Guid picks a random free
    /// item; at least one item must be free, since First throws on an empty sequence.
    /// </summary>
    public void SpawnItem()
    {
        if (!gameStarted) return;
        
        if (GameEventsManager.ins.selectedEvent.danceControll == DanceControl.SHOW)
        {
            var items = (from f in danceShowItems where f.isBusy == false select f);
            var spawn = items.OrderBy(qu => Guid.NewGuid()).First();
            spawn.Spwan();
            spawnedItemsCount++;
        }
        else if (GameEventsManager.ins.selectedEvent.danceControll == DanceControl.CLASSIC)
        {
            // Classic mode sets the spawner's delay to classicDanceSpawnInterval on every spawn.
            spawner.delay = classicDanceSpawnInterval;
            var items = (from f in danceClassicItems where f.isBusy == false select f);
            var spawn = items.OrderBy(qu => Guid.NewGuid()).First();
            spawn.Spwan();
            spawnedItemsCount++;
        }

        
    }

    //Accuracy and Hits
    public float accuracy = 0;
    public int hitsCount = 0;
    
    public List<int> hitsAccuracy;
    public Canvas canvas;
    public ParticleSystem PushParticels;
    public ParticleSystem BonusParticels;

    public int chainHitsCount = 0;
    /// <summary>
    /// In show mode the push particles are reparented to the pressed button so they play on it.
    /// Each hit adds 5 temporary points. Accuracy is the mean of all recorded percentages. After
    /// chainLenghtForMultipler hits in a row (10 by default) the multiplier rises and the chain
    /// restarts, so 10 hits give 2X. hitsCount feeds CalculateHitPercent.
    /// </summary>
    public void Hit(int percent,Transform button = null)
    {
        //Particels
        if (GameEventsManager.ins.selectedEvent.danceControll == DanceControl.SHOW)
        {
            PushParticels.transform.SetParent(button);
            PushParticels.transform.localPosition = Vector3.zero;
            PushParticels.transform.localScale = Vector3.one;
            PushParticels.Play();
        }

        temporaryScore += 5;
        tempScoreText.text = temporaryScore.ToString();

        //Old dance calculating//
        hitsAccuracy.Add(percent);
        accuracy = (float)hitsAccuracy.Average();
        percentOfAccuracySlider.value = accuracy / 100;
        percentOfAccuracyText.text = $"{Mathf.RoundToInt(accuracy)}%";
        
        chainHitsCount++;
        if (chainHitsCount >= chainLenghtForMultipler && multiplerLevel < maxMultiplerLevel )
        {
            multiplerLevel++;
            tempScoreMultiplerText.text = $"{multiplerLevel}X";
            chainHitsCount = 0;
        }

        hitsCount++;

    }

    
    /// <summary>
    /// Banks the temporary score at the current multiplier (40 points at 3X adds 120), then resets
    /// the chain, the multiplier and the temporary score.
    /// </summary>
    public void Miss()
    {
        score += (temporaryScore*multiplerLevel);
        multiplerLevel = 1;
        chainHitsCount = 0;
        temporaryScore = 0;
        tempScoreMultiplerText.text = $"{multiplerLevel}X";
        tempScoreText.text = temporaryScore.ToString();
        scoreText.text = score.ToString();
        Debug.Log("Miss");
    }


    
    public override void BackButtonActions()
    {
        Pause();
    }
    /// <summary>
    /// Opens the pause dialog only when one is not already open, so repeated back presses do not
    /// stack dialogs.
    /// </summary>
    public void Pause()
    {
        BaseDialog dialog = _dialogManager.GetOpenedDialog<GameplayPauseDialog>();
        if (dialog == null || !dialog.IsOpened)
        {
            this._dialogManager.Open<GameplayPauseDialog>();
        }
    }

}

/// <summary>
/// Immutable-by-convention snapshot handed to WinDialog: percentOfHits and percentOfAccuracy are
/// whole percents, and playTime is in seconds.
/// </summary>
public class DanceResult
{
    public ObscuredInt score;
    public ObscuredInt percentOfHits;
    public ObscuredInt percentOfAccuracy;
    
    public ObscuredFloat playTime;

    public DanceResult(ObscuredInt score, ObscuredInt percentOfHits, ObscuredInt PercentOfAccuracy,ObscuredFloat playTime)
    {
        this.score = score;
        this.percentOfHits = percentOfHits;
        this.percentOfAccuracy = PercentOfAccuracy;
        this.playTime = playTime;
    }
}
