/*
 * Sends a name and score as a form with an MD5 hash to one URL and fetches scores from another
 * URL; the Q and E keys trigger these requests. Both requests are awaited in a coroutine that only
 * logs the response text and headers, or the error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PostScore : MonoBehaviour
{
    public string username;              //Player name
    public int userScore;                //Player score


    /// <summary>
    /// The hash covers name, score and this key appended in that order, so the receiving side must
    /// hash the same string.
    /// </summary>
    private string secretKey = "SECRET_KEY_PLACEHOLDER"; // Edit this value and make sure it's the same as the one stored on the server
    public string addScoreUrl = "www.scores.example/addscore.php";
    public string scoreGetUrl = "http://www.scores.example/display.php";

    public void PostScoreIvan(string name, int score)
    {
        // The score is appended as decimal text, so name "Bob" with score 15 hashes "Bob15"
        // followed by the key.
        string hash = MD5.Md5Sum(name + score + secretKey);
        WWWForm form = new WWWForm();
        form.AddField("name", name);
        form.AddField("score", score);
        form.AddField("hash", hash);
        StartCoroutine(WaitForRequest(new WWW(addScoreUrl, form)));

        
    }

    public void GetScores()
    {

        Debug.Log("Загрузка очков");
        WWW hs_get = new WWW(scoreGetUrl);
        StartCoroutine(WaitForRequest(hs_get));
    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Q))
        {
            PostScoreIvan(username, userScore);
        }

        if (Input.GetKeyUp(KeyCode.E))
        {
            GetScores();
        }

    }

    private IEnumerator WaitForRequest(WWW www)
    {
        // Yielding the WWW suspends the coroutine until the request finishes.
        yield return www;

     
        // A null error marks success; in both branches the response is only printed.
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            print(www.url);
            print(www.responseHeaders);
            print(www.text);
            print(www.text);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            print(www.responseHeaders);
            print(www.text);
        }
    }
}
