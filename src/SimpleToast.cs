/*
 * Shows an Android toast from Unity by building the widget through the Java bridge; null text
 * returns at once and shows nothing.
 */
using System;
using UnityEngine;

public class SimpleToast
{
    public enum ToastLength
    {
        LENGTH_SHORT,
        LENGTH_LONG
    }

    public static void MakeToast(string text, ToastLength toastLength)
    {
        if (text == null)
        {
            return;
        }
        // Picks the name of the matching static int field on android.widget.Toast, which is read
        // below with GetStatic.
        string length = (toastLength == ToastLength.LENGTH_LONG) ? "LENGTH_LONG" : "LENGTH_SHORT";
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        // The toast is created on the activity's UI thread, and the current activity also serves
        // as the Context argument to makeText.
        jo.Call("runOnUiThread", new object[]
        {
            new AndroidJavaRunnable(() =>
            {
                var toastClass = new AndroidJavaClass("android.widget.Toast");
                var javaString = new AndroidJavaObject("java.lang.String", text);
                var obj = toastClass.CallStatic<AndroidJavaObject>("makeText", new object[] { jo, javaString, toastClass.GetStatic<int>(length) });
                obj.Call("show", new object[0]);
            })
        });
    }
}
