/*
 * Extensions that start a counter coroutine on a Text component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class TextEx
{
   public static Text StartLerpValue(this Text text,int startCount,int EndCount, float duration)
   {
       // The coroutine runs on the Text component, so it stops if that object is disabled.
       text.StartCoroutine(LerpCounterText(text, startCount, EndCount, duration));
       return text;
   }

   /// <summary>
   /// Logs a message and ends on its first step without changing the text.
   /// </summary>
   public static IEnumerator LerpCounterText(this Text text, int startCount, int EndCount,  float duration)
   {
       Debug.Log("exit from coroutene");
       yield break;
   }
}
