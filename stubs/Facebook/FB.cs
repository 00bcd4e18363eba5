// Stand-in for Facebook.Unity (Facebook SDK for Unity): sign-in with a local identity from settings (FB_USER_ID, FB_USER_NAME, FB_USER_EMAIL), kept across launches (a file under persistentDataPath) until LogOut, as the SDK keeps it; Graph calls answered from that identity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>
    /// Only GET exists here. The SDK's HttpMethod also has POST and DELETE, so every Graph call in
    /// this stub is a read.
    /// </summary>
    public enum HttpMethod
    {
        GET
    }

    public static class FB
    {
        /// <summary>
        /// Post and request ids come from this counter, which restarts at 1 on each launch; with
        /// the SDK these ids come from Facebook.
        /// </summary>
        static int nextId = 1;

        static string LoginFile { get { return Path.Combine(Application.persistentDataPath, "facebook-login.txt"); } }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.UtcNow; }
        }

        /// <summary>
        /// There is no SDK to load: initialised at once, and onInitComplete runs before Init returns.
        /// onHideUnity is never called, as no Facebook screen covers the game. The login kept from the
        /// last launch (user id, expiry ticks, permissions, a line each) is restored, as by the SDK.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            var kept = File.Exists(LoginFile) ? File.ReadAllLines(LoginFile) : null;
            // A restored token's string is built from the user id rather than issued by Facebook,
            // and the token has no refresh time.
            AccessToken.CurrentAccessToken = kept == null ? null
                : new AccessToken("local-" + kept[0], kept[0], new DateTime(long.Parse(kept[1], CultureInfo.InvariantCulture), DateTimeKind.Utc), kept.Skip(2), null);
            if (onInitComplete == null) return;
            try
            {
                onInitComplete();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(LoginFile);
        }

        /// <summary>
        /// formData is ignored and nothing is sent, whereas the SDK sends the request to the Graph
        /// API and calls back once it answers.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Deliver(callback, Graph(query, method));
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
            Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            var refusal = Refusal();
            if (refusal != null)
            {
                Deliver(callback, refusal);
                return;
            }
            // No share dialog opens and nothing is posted, unlike the SDK. The answer only carries
            // a made-up post id: the user id, an underscore and 1 on the first share.
            string postId = (string.IsNullOrEmpty(toId) ? AccessToken.CurrentAccessToken.UserId : toId) + "_" + NextId();
            Deliver(callback, LocalResult.FromData(new Dictionary<string, object> { { "postId", postId } }));
        }

        /// <summary>
        /// The request goes to the listed ids (less excludeIds, at most maxRecipients); filters pick among
        /// the user's friends, and a local identity has none.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (string.IsNullOrEmpty(message)) throw new ArgumentNullException("message", "message cannot be null or empty!");
            var refusal = Refusal();
            if (refusal != null)
            {
                Deliver(callback, refusal);
                return;
            }
            var excluded = new HashSet<string>(excludeIds ?? Enumerable.Empty<string>());
            var recipients = (to ?? Enumerable.Empty<string>()).Where(id => !string.IsNullOrEmpty(id) && !excluded.Contains(id)).Distinct();
            if (maxRecipients.HasValue) recipients = recipients.Take(Math.Max(0, maxRecipients.Value));
            var answer = new Dictionary<string, object>
            {
                { "request", NextId().ToString(CultureInfo.InvariantCulture) },
                { "to", recipients.Cast<object>().ToList() }
            };
            Deliver(callback, LocalResult.FromData(answer));
        }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (!IsInitialized)
            {
                Deliver(callback, LocalResult.Failure("FB.Init() has not been called", false));
                return;
            }
            // The account comes from the FB_USER_ID environment variable and no login dialog
            // appears, whereas the SDK shows Facebook's login screen.
            string userId = Environment.GetEnvironmentVariable("FB_USER_ID");
            if (string.IsNullOrEmpty(userId))
            {
                Deliver(callback, LocalResult.Failure("no account on this device", true));
                return;
            }
            var granted = new List<string>();
            var current = AccessToken.CurrentAccessToken;
            if (current != null && current.UserId == userId) granted.AddRange(current.Permissions);
            foreach (var p in permissions ?? Enumerable.Empty<string>())
                if (!granted.Contains(p)) granted.Add(p);
            // The expiry here is always 60 days from now; with the SDK it comes from Facebook.
            var token = new AccessToken("local-" + userId, userId, DateTime.UtcNow.AddDays(60), granted, DateTime.UtcNow);
            AccessToken.CurrentAccessToken = token;
            File.WriteAllLines(LoginFile, new[] { userId, token.ExpirationTime.Ticks.ToString(CultureInfo.InvariantCulture) }.Concat(granted));
            var answer = new Dictionary<string, object>
            {
                { "access_token", token.TokenString },
                { "user_id", token.UserId },
                { "expiration_timestamp", new DateTimeOffset(token.ExpirationTime).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture) },
                { "permissions", string.Join(",", granted) },
                { "granted_permissions", granted.Cast<object>().ToList() }
            };
            var result = LocalResult.FromData(answer);
            result.AccessToken = token;
            Deliver(callback, result);
        }

        /// <summary>Answers the Graph paths a local identity can: me (with ?fields=), me/friends and {id}/picture.</summary>
        static LocalResult Graph(string query, HttpMethod method)
        {
            var refusal = Refusal();
            if (refusal != null) return refusal;
            if (string.IsNullOrEmpty(query)) return LocalResult.Failure("query cannot be empty", false);

            string path = query;
            var args = new Dictionary<string, string>();
            int q = query.IndexOf('?');
            if (q >= 0)
            {
                path = query.Substring(0, q);
                foreach (var pair in query.Substring(q + 1).Split('&'))
                {
                    if (pair.Length == 0) continue;
                    int eq = pair.IndexOf('=');
                    string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                    args[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }
            var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var token = AccessToken.CurrentAccessToken;
            if (segments.Length == 0) return LocalResult.Failure("Unsupported request: " + query, false);
            bool self = segments[0] == "me" || segments[0] == token.UserId;

            if (segments.Length == 2 && segments[1] == "picture" && method == HttpMethod.GET)
                return Picture(args);
            if (!self)
                return LocalResult.Failure("Unsupported get request. Object with ID '" + segments[0] + "' does not exist", false);
            if (method != HttpMethod.GET)
                return LocalResult.Failure("Unsupported " + method + " request on a local identity", false);
            if (segments.Length == 1)
                return LocalResult.FromData(Profile(token, args));
            if (segments.Length == 2 && segments[1] == "friends")
                return LocalResult.FromData(new Dictionary<string, object> { { "data", new List<object>() } });
            return LocalResult.Failure("Unknown path components: /" + string.Join("/", segments.Skip(1)), false);
        }

        static Dictionary<string, object> Profile(AccessToken token, Dictionary<string, string> args)
        {
            string name = Environment.GetEnvironmentVariable("FB_USER_NAME");
            string email = Environment.GetEnvironmentVariable("FB_USER_EMAIL");
            var known = new Dictionary<string, object>();
            known["id"] = token.UserId;
            known["name"] = string.IsNullOrEmpty(name) ? token.UserId : name;
            if (!string.IsNullOrEmpty(email) && token.Permissions.Contains("email")) known["email"] = email;

            // Without ?fields= the Graph API answers id and name; the id always comes back.
            string fields;
            var wanted = args.TryGetValue("fields", out fields)
                ? fields.Split(',').Select(f => f.Trim()).ToList()
                : new List<string> { "name" };
            var answer = new Dictionary<string, object> { { "id", token.UserId } };
            foreach (var f in wanted)
                if (known.ContainsKey(f)) answer[f] = known[f];
            return answer;
        }

        static LocalResult Picture(Dictionary<string, string> args)
        {
            // A local identity has no photo: a blank square the size asked for (Graph sizes by type otherwise).
            string type;
            args.TryGetValue("type", out type);
            int size = type == "large" ? 200 : type == "normal" ? 100 : 50;
            int width = ReadSize(args, "width", size);
            int height = ReadSize(args, "height", size);
            var data = new Dictionary<string, object>
            {
                { "width", (long)width },
                { "height", (long)height },
                { "is_silhouette", true }
            };
            var result = LocalResult.FromData(new Dictionary<string, object> { { "data", data } });
            result.Texture = new Texture2D(width, height);
            return result;
        }

        static int ReadSize(Dictionary<string, string> args, string key, int fallback)
        {
            string text;
            int value;
            if (args.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) && value > 0) return value;
            return fallback;
        }

        static LocalResult Refusal()
        {
            if (!IsInitialized) return LocalResult.Failure("FB.Init() has not been called", false);
            if (!IsLoggedIn) return LocalResult.Failure("not logged in", false);
            return null;
        }

        static int NextId()
        {
            return nextId++;
        }

        /// <summary>Runs the callback before the call returns; an exception in it is logged, as the engine does for SDK callbacks.</summary>
        static void Deliver<T>(FacebookDelegate<T> callback, LocalResult result) where T : IResult
        {
            if (callback == null) return;
            try
            {
                callback((T)(IResult)result);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
