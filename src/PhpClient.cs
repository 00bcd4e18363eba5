using System;
using System.Net.Http;

/// <summary>
/// Connection to the game server. The base address comes from the setting GAME_SERVER_URL.
/// </summary>
public class PhpClient
{
    private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

    public string BaseUrl { get; private set; }

    public HttpClient Http
    {
        get { return _http; }
    }

    public PhpClient()
    {
        BaseUrl = (Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080").TrimEnd('/');
    }
}
