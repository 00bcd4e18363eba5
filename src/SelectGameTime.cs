/*
 * Keeps a play-time slider and its three labels in step with the limits held by GameEventsManager,
 * where the maximum is the playing track's length. While the component is enabled it listens for
 * MusicManager changes. Each change sends the full track length to OnChangePlayTime, which stores
 * it as the chosen time. It then calls UpdateSlider to set the bounds, keep the value in range and
 * refresh the texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectGameTime : MonoBehaviour
{
     public Text minPlayTimeText;
     public Text maxPlayTimeText;
     public Text curPlayTimeText;
     public Slider gameTimeSlider;

     public void OnEnable()
     {
         // This is paired with the removal in OnDisable, so a disabled view gets no calls from the
         // shared manager.
         MusicManager.ins.AnyChanged += UpdateView;
     }

     public void OnDisable()
     {
         MusicManager.ins.AnyChanged -= UpdateView;
     }

     public void UpdateView()
     {
         // Any music change resets the chosen time to the whole track length.
         OnChangePlayTime(MusicManager.ins.PlayedTrackFloatLenght());
     }

     public void UpdateSlider()
     {
         // The maximum is read again from the track here, so the bounds are right even when this
         // is called without OnChangePlayTime.
         GameEventsManager.ins.maxPlayTime = MusicManager.ins.PlayedTrackFloatLenght();
         
         gameTimeSlider.minValue = GameEventsManager.ins.minPlayTime;
         gameTimeSlider.maxValue = GameEventsManager.ins.maxPlayTime;
         
         // Out-of-range times snap to the maximum, and the slider with them.
         if (GameEventsManager.ins.curPlayTime < GameEventsManager.ins.minPlayTime ||
             GameEventsManager.ins.curPlayTime > GameEventsManager.ins.maxPlayTime)
         {
             GameEventsManager.ins.curPlayTime = GameEventsManager.ins.maxPlayTime;
             gameTimeSlider.value = GameEventsManager.ins.curPlayTime;
         }
         else
         {
             gameTimeSlider.value = GameEventsManager.ins.curPlayTime;
         }
         
         minPlayTimeText.text = MinGameTime();
         maxPlayTimeText.text = MaxGameTime();
         // This overwrites the text set in OnChangePlayTime, so the shown time is the clamped one.
         curPlayTimeText.text = CurPlayTime();
     }

     public void OnChangePlayTime(float val)
     {
         GameEventsManager.ins.maxPlayTime = MusicManager.ins.PlayedTrackFloatLenght();
         GameEventsManager.ins.curPlayTime = val ;
         curPlayTimeText.text =  CurPlayTime();
         
         UpdateSlider();
         
     }
     
     public string MinGameTime()
     {
         // Only the minutes and seconds parts appear. For example, 125.7 s gives 2:05, and 3725 s
         // also gives 2:05 because the hour part is dropped.
         return String.Format("{0}:{1:D2}",
             TimeSpan.FromSeconds(GameEventsManager.ins.minPlayTime).Minutes, TimeSpan.FromSeconds(GameEventsManager.ins.minPlayTime).Seconds);
     }
     
     public string MaxGameTime()
     {
         return String.Format("{0}:{1:D2}",
             TimeSpan.FromSeconds(GameEventsManager.ins.maxPlayTime).Minutes, TimeSpan.FromSeconds(GameEventsManager.ins.maxPlayTime).Seconds);
     }

     public string CurPlayTime()
     {
         return String.Format("PLAY TIME: {0}:{1:D2}",
             TimeSpan.FromSeconds(GameEventsManager.ins.curPlayTime).Minutes, TimeSpan.FromSeconds(GameEventsManager.ins.curPlayTime).Seconds);
     }
}
