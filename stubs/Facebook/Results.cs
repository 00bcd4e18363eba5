// Stand-in for Facebook.Unity results and AccessToken (Facebook SDK for Unity): the answers of the local sign-in and Graph stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// LocalResult stores the raw JSON, parses it back into ResultDictionary and stands in for
    /// every kind of result. IResult here has only ResultDictionary and RawResult, while the SDK's
    /// IResult also has Error and Cancelled, and the SDK's ILoginResult has AccessToken. Here those
    /// three are found only on LocalResult.
    /// </summary>
    public interface IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions, DateTime? lastRefresh)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = (permissions ?? Enumerable.Empty<string>()).ToList();
            LastRefresh = lastRefresh;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
        public DateTime? LastRefresh { get; private set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "AccessToken(UserId={0}, ExpirationTime={1:u}, Permissions=[{2}])",
                UserId, ExpirationTime, string.Join(",", Permissions));
        }
    }

    /// <summary>One result type for every call: the raw JSON answer and what is read from it.</summary>
    internal class LocalResult : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get; private set; }
        public AccessToken AccessToken { get; internal set; }
        public Texture2D Texture { get; internal set; }

        LocalResult(string raw, string error, bool cancelled)
        {
            RawResult = raw;
            ResultDictionary = MiniJSON.Json.Deserialize(raw) as Dictionary<string, object>;
            Error = error;
            Cancelled = cancelled;
        }

        internal static LocalResult FromData(Dictionary<string, object> answer)
        {
            return new LocalResult(MiniJSON.Json.Serialize(answer), null, false);
        }

        internal static LocalResult Failure(string message, bool cancelled)
        {
            var answer = new Dictionary<string, object>
            {
                { "error", new Dictionary<string, object> { { "message", message } } }
            };
            if (cancelled) answer["cancelled"] = true;
            return new LocalResult(MiniJSON.Json.Serialize(answer), message, cancelled);
        }

        public override string ToString()
        {
            return RawResult;
        }
    }
}
