// Stand-in for the game's server: answers the methods the game posts through PhpRequest (POST <base URL>/<method>)
// from JSON files kept in a data folder, seeded from Seed/. Not the real server; a plain, working replacement.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    /// <summary>
    /// Start copies any missing seed files into the data folder, then a background thread accepts
    /// requests and hands each one to the thread pool. There Serve reads the body and the Token and
    /// Nickname headers and runs Handle under one lock, so the data files are read and rewritten by
    /// one request at a time. Handle maps the URL path to a method that reads and writes JSON
    /// files, writing each to a temporary file that is then moved over the target. A thrown Fail
    /// becomes its status with the message as plain text, and any other exception becomes 500.
    /// </summary>
    public sealed class GameServer : IDisposable
    {
        static readonly string[] SeedFiles = { "catalogue.json", "balance.json", "exclusive.json", "promocodes.json", "version.txt" };

        readonly HttpListener _listener = new HttpListener();
        readonly object _gate = new object();
        readonly Random _random = new Random();
        Thread _thread;

        public int Port { get; private set; }
        public string DataFolder { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port.ToString(CultureInfo.InvariantCulture); } }

        /// <summary>Called with one line per request ("POST GetCarShop -> 200"); null for silence.</summary>
        public Action<string> Log { get; set; }

        GameServer() { }

        /// <summary>Copies the missing seed files into dataFolder and listens on http://127.0.0.1:port/ on a background thread.</summary>
        public static GameServer Start(int port, string dataFolder)
        {
            if (port <= 0 || port > 65535) throw new ArgumentOutOfRangeException("port");
            var server = new GameServer { Port = port, DataFolder = Path.GetFullPath(dataFolder) };
            Directory.CreateDirectory(server.DataFolder);
            server.CopySeeds();
            server._listener.Prefixes.Add(server.BaseUrl + "/");
            server._listener.Start();
            server._thread = new Thread(server.Listen) { IsBackground = true, Name = "GameServer" };
            server._thread.Start();
            return server;
        }

        public void Stop()
        {
            if (!_listener.IsListening) return;
            _listener.Stop();
            _listener.Close();
            if (_thread != null) _thread.Join(2000);
        }

        public void Dispose()
        {
            Stop();
        }

        void CopySeeds()
        {
            var seedDir = new[] { AppContext.BaseDirectory, Path.GetDirectoryName(typeof(GameServer).Assembly.Location) ?? "" }
                .Select(d => Path.Combine(d, "Seed")).FirstOrDefault(Directory.Exists);
            foreach (var name in SeedFiles)
            {
                string target = Path.Combine(DataFolder, name);
                if (File.Exists(target)) continue;
                if (seedDir == null || !File.Exists(Path.Combine(seedDir, name)))
                    throw new FileNotFoundException("No seed for " + name + " (looked for a Seed folder next to the server)", name);
                File.Copy(Path.Combine(seedDir, name), target);
            }
        }

        void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    break; // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        // ---- HTTP plumbing ------------------------------------------------------------------------------

        sealed class Reply
        {
            public int Status = 200;
            public string Reason = "OK";
            public string ContentType = "application/json; charset=utf-8";
            public string Body = "";

            public static Reply Json(JToken value)
            {
                return new Reply { Body = value.ToString(Formatting.None) };
            }

            public static Reply Text(string text)
            {
                return new Reply { ContentType = "text/plain; charset=utf-8", Body = text };
            }
        }

        /// <summary>An answer other than 2xx; the game's PhpRequest turns it into WhenError.</summary>
        sealed class Fail : Exception
        {
            public readonly int Status;

            public Fail(int status, string reason) : base(reason)
            {
                Status = status;
            }
        }

        void Serve(HttpListenerContext context)
        {
            Reply reply;
            string method = context.Request.Url.AbsolutePath.Trim('/');
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                string token = context.Request.Headers["Token"];
                string nickname = context.Request.Headers["Nickname"];
                try
                {
                    nickname = nickname == null ? null : Uri.UnescapeDataString(nickname);
                }
                catch (Exception)
                {
                }
                lock (_gate)
                    reply = Handle(method, body, token, nickname);
            }
            catch (Fail f)
            {
                reply = new Reply { Status = f.Status, Reason = f.Message, ContentType = "text/plain; charset=utf-8", Body = f.Message };
            }
            catch (Exception e)
            {
                reply = new Reply { Status = 500, Reason = "Internal Server Error", ContentType = "text/plain; charset=utf-8", Body = e.Message };
            }
            try
            {
                var response = context.Response;
                response.StatusCode = reply.Status;
                response.StatusDescription = reply.Reason;
                response.ContentType = reply.ContentType;
                byte[] bytes = Encoding.UTF8.GetBytes(reply.Body);
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception)
            {
                // the client went away
            }
            var log = Log;
            if (log != null) log(context.Request.HttpMethod + " " + method + " -> " + reply.Status + (reply.Status >= 300 ? " " + reply.Reason : ""));
        }

        // ---- Methods ------------------------------------------------------------------------------------

        Reply Handle(string method, string body, string token, string nickname)
        {
            switch (method)
            {
                case "CurrentGameVersion":
                    return Reply.Text(File.ReadAllText(DataPath("version.txt")).Trim());
                case "GetCarShop":
                    return Reply.Json(ReadJson("catalogue.json", null));
                case "PushCarShop":
                    {
                        var list = ParseBody(body) as JArray;
                        if (list == null || list.Any(c => !(c is JObject) || string.IsNullOrEmpty((string)c["carID"])))
                            throw new Fail(400, "Expected a JSON array of cars with carID");
                        WriteJson("catalogue.json", list);
                        return Reply.Json(list);
                    }
                case "GetGameBalance":
                    return Reply.Json(ReadJson("balance.json", null));
                case "GetExclusive":
                    return Reply.Json(Exclusive());
                case "CheckPromo":
                    return Reply.Json(CheckPromo(body, token));
                case "FbLogin":
                    return Reply.Json(FbLogin(User(token, nickname), BodyObject(body), nickname));
                case "UserData/Upload":
                    {
                        string user = User(token, nickname);
                        BodyObject(body);
                        string path = SavePath(user);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        WriteText(path, body);
                        return Reply.Text("ok");
                    }
                case "UserData/Download":
                    {
                        string path = SavePath(User(token, nickname));
                        if (!File.Exists(path)) throw new Fail(404, "No cloud save for this user");
                        return new Reply { Body = File.ReadAllText(path) };
                    }
                case "SetLastHopping":
                    return Reply.Json(SetLastHopping(User(token, nickname), BodyObject(body), nickname));
                case "Hopping/FixGetOpponent":
                    return Reply.Json(GetOpponent(User(token, nickname), BodyObject(body)));
                case "Rates/GetAllPlayerRates":
                    {
                        User(token, nickname);
                        string player = RequiredString(BodyObject(body), "playerID");
                        var cars = new JArray();
                        var playerRates = ReadJson("rates.json", new JObject())[player] as JObject;
                        if (playerRates != null)
                            foreach (var car in playerRates.Properties())
                                cars.Add(new JObject { { "GarageID", car.Name }, { "rates", car.Value.DeepClone() } });
                        // The player's garage (from the cloud save) is listed too, so a car can get its first rate.
                        foreach (var car in SavedCars(player).Where(c => (string)c["GarageID"] != null && !cars.Any(r => (string)r["GarageID"] == (string)c["GarageID"])))
                            cars.Add(new JObject { { "GarageID", car["GarageID"] }, { "rates", new JArray() } });
                        return Reply.Json(new JObject { { "playerID", player }, { "Cars", cars } });
                    }
                case "Rates/PostRate":
                    return Reply.Json(PostRate(User(token, nickname), BodyObject(body)));
                case "UserData/GetRandomUsers":
                    {
                        string user = User(token, nickname);
                        var others = ((JObject)ReadJson("users.json", new JObject())).Properties().Where(p => p.Name != user)
                            .OrderBy(_ => _random.Next()).Take(5)
                            .Select(p => new JObject { { "Username", NicknameOf(p.Name, p.Name) }, { "FacebookID", p.Name } });
                        return Reply.Json(new JArray(others));
                    }
                default:
                    throw new Fail(404, "Unknown method");
            }
        }

        /// <summary>The offer of exclusive.json; endDate = the first time this offer was served + days.</summary>
        JObject Exclusive()
        {
            var offer = ReadJson("exclusive.json", null) as JObject;
            if (offer == null) throw new Exception("exclusive.json is not a JSON object");
            string fingerprint = offer.ToString(Formatting.None);
            var state = ReadJson("exclusive-served.json", new JObject());
            DateTime first;
            if ((string)state["offer"] != fingerprint
                || !DateTime.TryParse((string)state["firstServed"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out first))
            {
                first = DateTime.UtcNow;
                WriteJson("exclusive-served.json", new JObject { { "offer", fingerprint }, { "firstServed", IsoDate(first) } });
            }
            var answer = (JObject)offer.DeepClone();
            int days = answer["days"] != null && answer["days"].Type == JTokenType.Integer ? (int)answer["days"] : 0;
            answer.Remove("days");
            answer["endDate"] = IsoDate(first.AddDays(days));
            return answer;
        }

        /// <summary>An unknown code is 404 and a code this player already redeemed is 410: both are the dialog's "Promocode Expired".</summary>
        JObject CheckPromo(string body, string token)
        {
            string code = (body ?? "").Trim();
            if (code.Length == 0) throw new Fail(400, "No promo code");
            var entry = ReadJson("promocodes.json", null)[code] as JObject;
            if (entry == null) throw new Fail(404, "Unknown promo code");
            // The dialog sends no Token: all players without one share a single redemption.
            string player = string.IsNullOrEmpty(token) ? "(no token)" : UserId(token);
            var redeemed = ReadJson("promo-redeemed.json", new JObject());
            var players = redeemed[code] as JArray ?? new JArray();
            if (players.Any(p => (string)p == player)) throw new Fail(410, "Promo code already used");
            players.Add(player);
            redeemed[code] = players;
            WriteJson("promo-redeemed.json", redeemed);
            return new JObject
            {
                { "good", entry["good"] },
                { "extra", (string)entry["extra"] ?? "" },
                { "amount", entry["amount"] ?? 1 },
                { "comment", (string)entry["comment"] ?? "" },
                { "promocode", code }
            };
        }

        JObject FbLogin(string user, JObject body, string headerNickname)
        {
            string email = (string)body["Email"], username = (string)body["Username"];
            var users = ReadJson("users.json", new JObject());
            var record = (JObject)users[user];
            bool firstLogin = record["FbLogin"] == null || !(bool)record["FbLogin"];
            string nickname = (string)record["Nickname"];
            if (firstLogin && !string.IsNullOrEmpty(username)) nickname = username;
            if (string.IsNullOrEmpty(nickname)) nickname = !string.IsNullOrEmpty(headerNickname) ? headerNickname : user;
            record["Nickname"] = nickname;
            if (email != null) record["Email"] = email;
            if (username != null) record["Username"] = username;
            record["FbLogin"] = true;
            record["LastLogin"] = IsoDate(DateTime.UtcNow);
            WriteJson("users.json", users);
            return new JObject { { "Nickname", nickname } };
        }

        JToken SetLastHopping(string user, JObject hopping, string nickname)
        {
            string carId = RequiredString(hopping, "CarID");
            var records = ReadJson("hopping.json", new JObject());
            records[user] = new JObject { { "Nickname", nickname ?? "" }, { "Time", IsoDate(DateTime.UtcNow) }, { "Data", hopping } };
            WriteJson("hopping.json", records);
            return CarDataOf(user, carId, (string)hopping["CarGarageID"]);
        }

        JObject GetOpponent(string user, JObject body)
        {
            string carId = RequiredString(body, "CarID");
            var others = ReadJson("hopping.json", new JObject()).Children<JProperty>()
                .Where(p => p.Name != user && p.Value["Data"] is JObject).ToList();
            if (others.Count == 0) throw new Fail(404, "No opponent has a hopping record");
            var sameCar = carId == "Random" ? new List<JProperty>() : others.Where(p => (string)p.Value["Data"]["CarID"] == carId).ToList();
            var pool = sameCar.Count > 0 ? sameCar : others;
            var pick = pool[_random.Next(pool.Count)];
            var data = (JObject)pick.Value["Data"];
            return new JObject
            {
                { "Username", NicknameOf(pick.Name, (string)pick.Value["Nickname"]) },
                { "fbid", pick.Name },
                { "GarageCarData", CarDataOf(pick.Name, (string)data["CarID"], (string)data["CarGarageID"]) },
                { "lastHoppingData", data }
            };
        }

        /// <summary>One rate per rater per car: the rater (the token's user) replaces an earlier rate of theirs.</summary>
        JObject PostRate(string rater, JObject body)
        {
            string player = RequiredString(body, "playerID");
            string garageId = RequiredString(body, "GarageID");
            var rate = body["rate"] as JObject;
            if (rate == null || rate["rate"] == null || rate["rate"].Type != JTokenType.Integer) throw new Fail(400, "Expected rate {rate, commentatorName, comment}");
            rate["commentatorID"] = rater;
            if (string.IsNullOrEmpty((string)rate["commentatorName"])) rate["commentatorName"] = NicknameOf(rater, rater);
            var all = ReadJson("rates.json", new JObject());
            var playerRates = all[player] as JObject ?? new JObject();
            var carRates = playerRates[garageId] as JArray ?? new JArray();
            foreach (var old in carRates.Where(r => (string)r["commentatorID"] == rater).ToList()) old.Remove();
            carRates.Add(rate);
            playerRates[garageId] = carRates;
            all[player] = playerRates;
            WriteJson("rates.json", all);
            return body;
        }

        // ---- Users and their data -----------------------------------------------------------------------

        /// <summary>The user id of the Token header ("local-" + id from the sign-in stand-in); 401 without one.
        /// A user first seen here is registered with the Nickname header.</summary>
        string User(string token, string nickname)
        {
            if (string.IsNullOrEmpty(token)) throw new Fail(401, "Token required");
            string user = UserId(token);
            if (user.Length == 0) throw new Fail(401, "Token required");
            var users = ReadJson("users.json", new JObject());
            if (users[user] == null)
            {
                users[user] = new JObject { { "Nickname", string.IsNullOrEmpty(nickname) ? user : nickname }, { "FbLogin", false } };
                WriteJson("users.json", users);
            }
            return user;
        }

        static string UserId(string token)
        {
            return token.StartsWith("local-", StringComparison.Ordinal) ? token.Substring("local-".Length) : token;
        }

        string NicknameOf(string user, string fallback)
        {
            var record = ReadJson("users.json", new JObject())[user];
            string nickname = record == null ? null : (string)record["Nickname"];
            return !string.IsNullOrEmpty(nickname) ? nickname : fallback ?? user;
        }

        /// <summary>The car of the user's cloud save ("GarageCars" entry with this GarageID), else just its ids.</summary>
        JToken CarDataOf(string user, string carId, string garageId)
        {
            var car = garageId == null ? null : SavedCars(user).FirstOrDefault(c => (string)c["GarageID"] == garageId);
            return car ?? new JObject { { "carID", carId }, { "GarageID", garageId } };
        }

        /// <summary>The "GarageCars" entries of the user's cloud save; none without a readable save.</summary>
        List<JObject> SavedCars(string user)
        {
            var found = new List<JObject>();
            string path = SavePath(user);
            if (!File.Exists(path)) return found;
            try
            {
                var save = Parse(File.ReadAllText(path)) as JContainer;
                var garages = save == null ? new List<JProperty>() : save.Descendants().OfType<JProperty>().Where(p => p.Name == "GarageCars").ToList();
                foreach (var property in garages)
                {
                    // The save may hold the garage as an array or as the JSON text of one.
                    var cars = property.Value.Type == JTokenType.String ? Parse((string)property.Value) : property.Value;
                    found.AddRange(cars.Children<JObject>());
                }
            }
            catch (JsonException)
            {
            }
            return found;
        }

        string SavePath(string user)
        {
            var name = new StringBuilder();
            foreach (char c in user)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_') name.Append(c);
                else name.Append('%').Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
            }
            return Path.Combine(DataFolder, "saves", name + ".json");
        }

        // ---- JSON files ---------------------------------------------------------------------------------

        string DataPath(string name)
        {
            return Path.Combine(DataFolder, name);
        }

        /// <summary>Dates and numbers are kept as written (no DateTime conversion).</summary>
        static JToken Parse(string text)
        {
            using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
            {
                var token = JToken.ReadFrom(reader);
                while (reader.Read())
                    if (reader.TokenType != JsonToken.Comment) throw new JsonReaderException("Additional text after the JSON value");
                return token;
            }
        }

        static JToken ParseBody(string body)
        {
            try
            {
                return Parse(body ?? "");
            }
            catch (JsonException)
            {
                throw new Fail(400, "Malformed JSON body");
            }
        }

        static JObject BodyObject(string body)
        {
            var value = ParseBody(body) as JObject;
            if (value == null) throw new Fail(400, "Expected a JSON object body");
            return value;
        }

        static string RequiredString(JObject body, string key)
        {
            var value = body[key];
            if (value == null || value.Type != JTokenType.String || ((string)value).Length == 0) throw new Fail(400, "Missing " + key);
            return (string)value;
        }

        /// <summary>A data file; when it does not exist, fallback (null: the file is required).</summary>
        JToken ReadJson(string name, JToken fallback)
        {
            string path = DataPath(name);
            if (!File.Exists(path))
            {
                if (fallback == null) throw new FileNotFoundException("Missing data file " + name);
                return fallback;
            }
            return Parse(File.ReadAllText(path));
        }

        void WriteJson(string name, JToken value)
        {
            WriteText(DataPath(name), value.ToString(Formatting.Indented));
        }

        static void WriteText(string path, string text)
        {
            string temporary = path + ".tmp";
            File.WriteAllText(temporary, text, new UTF8Encoding(false));
            File.Move(temporary, path, true);
        }

        static string IsoDate(DateTime utc)
        {
            return utc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }
    }
}
