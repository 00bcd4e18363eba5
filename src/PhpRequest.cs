using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The body of a successful answer.
/// </summary>
public class SucessResponseData
{
    public string Content;

    public override string ToString()
    {
        return Content;
    }
}

/// <summary>
/// A POST of one server method. The answer arrives in a later frame, so handlers attached right
/// after Execute still run.
/// </summary>
public class PhpRequest<T>
{
    public EnumJsonSerializer serializer = EnumJsonSerializer.NEWTONSOFT;
    public string stringData;
    public SucessResponseData SucessResponseData;

    /// <summary>
    /// The HTTP status of the answer; 0 when none came.
    /// </summary>
    public int statusCode;

    public event Action<T> WhenSuccess;
    public event Action WhenError;

    private readonly PhpClient _client;
    private readonly string _method;
    private readonly string _extra;
    private string _body = string.Empty;
    private string _token;
    private string _nickname;

    public PhpRequest(PhpClient client, string method) : this(client, method, string.Empty)
    {
    }

    public PhpRequest(PhpClient client, string method, string extra)
    {
        _client = client;
        _method = method;
        _extra = extra;
    }

    /// <summary>
    /// Signs the request with the player's social token and nickname.
    /// </summary>
    public PhpRequest<T> WithTokenAndNickname()
    {
        _token = AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.TokenString : string.Empty;
        _nickname = AssistantLocator.Get<ISettingsAssistant>().nickname;
        return this;
    }

    public void AddBytesData(string body)
    {
        _body = body;
    }

    public void Execute()
    {
        var message = new HttpRequestMessage(System.Net.Http.HttpMethod.Post, _client.BaseUrl + "/" + _method + _extra);
        message.Content = new StringContent(_body ?? string.Empty, Encoding.UTF8, "application/json");
        if (_token != null)
        {
            message.Headers.Add("Token", _token);
            message.Headers.Add("Nickname", Uri.EscapeDataString(_nickname ?? string.Empty));
        }
        var send = _client.Http.SendAsync(message);
        RequestRunner.Run(WaitForAnswer(send));
    }

    private IEnumerator WaitForAnswer(Task<HttpResponseMessage> send)
    {
        // Execute starts this at once: even an answer that is already there waits a frame, so the
        // handlers attached after Execute are in place.
        yield return null;
        while (!send.IsCompleted)
        {
            yield return null;
        }

        statusCode = send.IsCompletedSuccessfully ? (int)send.Result.StatusCode : 0;
        if (send.IsFaulted || send.IsCanceled || !send.Result.IsSuccessStatusCode)
        {
            stringData = send.IsCompleted && !send.IsFaulted && !send.IsCanceled ? send.Result.ReasonPhrase : "no answer";
            Debug.Log("Request " + _method + " failed: " + stringData);
            if (WhenError != null)
            {
                WhenError();
            }
            yield break;
        }

        var read = send.Result.Content.ReadAsStringAsync();
        while (!read.IsCompleted)
        {
            yield return null;
        }
        stringData = read.Result;
        SucessResponseData = new SucessResponseData { Content = stringData };

        T data;
        try
        {
            data = typeof(T) == typeof(string) ? (T)(object)stringData : new NewtonSoftSerializer().Deserialize<T>(stringData);
        }
        catch (Exception e)
        {
            Debug.Log("Request " + _method + " answered what is not " + typeof(T).Name + ": " + e.Message);
            if (WhenError != null)
            {
                WhenError();
            }
            yield break;
        }

        if (WhenSuccess != null)
        {
            WhenSuccess(data);
        }
    }

    /// <summary>
    /// Runs the waits of the requests on an object that survives scene loads.
    /// </summary>
    private class RequestRunner : MonoBehaviour
    {
        private static RequestRunner _instance;

        public static void Run(IEnumerator routine)
        {
            if (_instance == null)
            {
                var runnerObject = new GameObject("PhpRequests");
                DontDestroyOnLoad(runnerObject);
                _instance = runnerObject.AddComponent<RequestRunner>();
            }
            _instance.StartCoroutine(routine);
        }
    }
}
