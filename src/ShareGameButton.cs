/*
 * Saves a screenshot of the whole screen to a PNG in persistent storage and, outside the editor,
 * hands it to Android's share chooser. A click swaps the panels' alpha (finish panel shown, work
 * panel hidden) and starts the capture coroutine, which swaps them back when it ends. isProcessing
 * keeps a second capture from starting while one is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Скриншот игры и шаринг фотки в том числе.
/// </summary>
public class ShareGameButton : MonoBehaviour, IPointerClickHandler
{
	private bool isProcessing;
	public CanvasGroup finishPanel, workPanel;
	public string message;
	private Texture2D screenTexture;
	public string urlIos, androidUrl;
	public void OnPointerClick(PointerEventData eventData)
	{
		Share();
	}

	private void Share()
	{
		Debug.Log("Screenshoot");
		DisableWorkPanel(true);
		if (!isProcessing)
		{
			StartCoroutine(ShareScreenshot());
		}
	}

	public void DisableWorkPanel(bool value)
	{
		if (finishPanel != null)
		{
			// Convert.ToInt32 turns true into 1 and false into 0, so exactly one of the two groups
			// is visible at a time.
			finishPanel.alpha = Convert.ToInt32(value);
		}
		if (workPanel != null)
		{
			workPanel.alpha = Convert.ToInt32(!value);
		}
	}

	public IEnumerator ShareScreenshot()
	{

		isProcessing = true;

		// Waiting for the end of the frame lets ReadPixels read the fully rendered frame,
		// including the panel swap made before the coroutine started.
		yield return new WaitForEndOfFrame();

		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);

		// The file name is the local time down to the second, followed by .png.
		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

		File.WriteAllBytes(destination, dataToSave);

		if (!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));


			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), string.Empty + message);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");

			// This second setType replaces the earlier text/plain type, so the intent goes out as
			// image/png, the screenshot's format.
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			// The chooser, titled "Share Via", is started from Unity's current activity.
			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
			currentActivity.Call("startActivity", chooser);
		}
		isProcessing = false;
		DisableWorkPanel(false);
	}
}
