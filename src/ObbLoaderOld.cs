/*
 * Each OnGUI pass starts loadLevel when the expansion storage path and main OBB path are both
 * found. loadLevel checks every 0.1 s until the main OBB path exists. The downloadStarted flag
 * lets only the first coroutine to reach that point load the file through the WWW cache. It then
 * loads scene 1, or shows the error.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;



public class ObbLoaderOld : MonoBehaviour
{
	bool downloadStarted;
	bool failed = false;

	public Text infoMessage;

	void OnGUI()
	{
		var expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null)
		{
			Debug.Log("External storage is not available!");
		}

		else
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);


			if (mainPath!=null)
			{
				StartCoroutine(loadLevel());
			}
		}


		// && binds tighter than ||, so Escape quits only after a failure, while Home or Backspace
		// quit at any time.
		if (failed && Input.GetKeyUp(KeyCode.Escape)||
			Input.GetKeyUp(KeyCode.Home) ||
			Input.GetKeyUp(KeyCode.Backspace))

		{
			Application.Quit();
		}
	}

	protected IEnumerator loadLevel()
	{
		var expPath = GooglePlayDownloader.GetExpansionFilePath();

		string mainPath;
		do
		{
			yield return new WaitForSeconds(0.1f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);

		} while (mainPath == null);

		if (downloadStarted == false)
		{
			downloadStarted = true;

			string uri = "file://" + mainPath;
			WWW www = WWW.LoadFromCacheOrDownload(uri, 0);


			yield return www;
			if (www.error != null)
			{
				failed = true;
				if (infoMessage != null) infoMessage.text = www.error;
			}

			else
			{
				if (infoMessage != null) infoMessage.text = "Starting Game...";
				Application.LoadLevel(1);
			}
		}
	}



}
