/*
 * Singleton that wraps the Facebook SDK and the PHP backend for login, profile data, sharing,
 * invites, friend lists and car ratings. Awake keeps the first instance and starts SDK setup.
 * FacebookLogin reads the profile through GetFbUser and stores it, posts email and name to the
 * backend, and on success saves the returned nickname and downloads cloud user data. The rating
 * calls post a PushRateModel or a player ID to backend routes and keep the last GarageRates
 * fetched. CarRate averages its scores.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using System.Linq;
using System;
using Newtonsoft.Json;
using BestHTTP;


public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// Shared instance, set in Awake.
    /// </summary>
    public static SocialManager ins;

    /// <summary>
    /// Per-car ratings that GetUserCarRate searches by garage ID.
    /// </summary>
    public ProfileRates userRates = new ProfileRates();

    /// <summary>
    /// Replaced by each successful GetUserRates reply.
    /// </summary>
    public GarageRates currentProfileRates;

    public GarageRates userProfilerates;


    /// <summary>
    /// Rate sent by the PushTestRating context menu command.
    /// </summary>
    public UserRate userTestRate = new UserRate();

    void Awake()
    {
        // The first instance becomes ins. A duplicate destroys this component, not its game
        // object, and still calls FB.Init below with OnInitComplete and OnHideUnity as callbacks.
        if (ins == null)
            ins = this;
        else
            Destroy(this);
        Facebook.Unity.FB.Init(OnInitComplete, this.OnHideUnity);
    }


    /// <summary>
    /// Returns the first entry whose GarageID equals garageID, or null if none matches.
    /// </summary>
    public CarRate GetUserCarRate( string garageID)
    {
        return userRates.carsRates.FirstOrDefault(f => f.GarageID.Equals(garageID));

    }
    /// <summary>
    /// succes runs as soon as the profile is stored, before the backend replies. otherCallback runs
    /// only after the backend login and a successful cloud download, which is followed by a
    /// temporary save.
    /// </summary>
    public void FacebookLogin(Action succes, Action otherCallback = null)
    {
        List<string> perms = new List<string>() { "public_profile", "email", "user_friends" };
        Facebook.Unity.FB.LogInWithReadPermissions(perms, delegate (ILoginResult result)
        {
            this.HandleResult(result);
            // The profile request runs for every login result. The logged-in check happens inside
            // its callback.
            GetFbUser((playerModel =>
           {
               if (FB.IsLoggedIn && FB.IsInitialized)
               {
                   AssistantLocator.Get<ISettingsAssistant>().FBPlayerData = playerModel;
                   succes?.Invoke();

                   // Posts to the FbLogin route with token and nickname attached and the email and
                   // name as a JSON body.
                   PhpRequest<Dictionary<string, string>> phprequest = new PhpRequest<Dictionary<string, string>>(new PhpClient(), "FbLogin", string.Empty);
                   phprequest.WithTokenAndNickname();

                   Dictionary<string, string> bodyData = new Dictionary<string, string>();
                   bodyData.Add("Email", playerModel.email);
                   bodyData.Add("Username", playerModel.name);
                   phprequest.AddBytesData(new NewtonSoftSerializer().Serialize(bodyData));
                   phprequest.Execute();

                   phprequest.WhenSuccess += delegate (Dictionary<string, string> data)
                   {
                       // A null or empty Nickname keeps the nickname already stored.
                       if (data != null && !string.IsNullOrEmpty(data["Nickname"]))
                       {
                           AssistantLocator.Get<ISettingsAssistant>().nickname = data["Nickname"];
                       }
                       // isFirstSync is set before the download, as FacebookLogout also does.
                       AssistantLocator.Get<ISettingsAssistant>().isFirstSync = true;
                       SyncManager.ins.DownloadCloudUserData((s =>
                       {
                           // After a failed download, neither the temporary save nor otherCallback
                           // runs.
                           if (s)
                           {
                               SyncManager.ins.TemporaySaveData();

                               otherCallback?.Invoke();
                           }
                       }));
                   };
                   phprequest.WhenError += delegate ()
                   {

                   };

               }
           }));
        });
    }
    /// <summary>
    /// Asks the Graph API for the current user and fills a PlayerModel from the reply. A missing
    /// email becomes an empty string, while name and id are read with no check.
    /// </summary>
    public void GetFbUser(Action<PlayerModel> callback)
    {
        PlayerModel player = new PlayerModel();
        FB.API("me?fields=id,name,first_name,last_name,link,email",
        Facebook.Unity.HttpMethod.GET,
        (result) =>
        {
            player.email = result.ResultDictionary.ContainsKey("email") ? result.ResultDictionary["email"].ToString() : string.Empty;
            player.name = result.ResultDictionary["name"].ToString();
            player.fbID = result.ResultDictionary["id"].ToString();

            // The picture URL is built from the user id and ends at an empty type value.
            player.iconUrl = "https://graph.facebook.com/" + result.ResultDictionary["id"] + "/picture?type=";

            // Name and picture URL are also saved under the FBNAME and FB_IMAGE_URL settings keys.
            ManagerLocator.Get<ISettingsManager>().Set("FBNAME", result.ResultDictionary["name"].ToString());
            ManagerLocator.Get<ISettingsManager>().Set("FB_IMAGE_URL", player.iconUrl);

            AssistantLocator.Get<ISettingsAssistant>().Facebook_ID = player.fbID;

            callback?.Invoke(player);
        });
    }

    #region UserRateSystem
    /// <summary>
    /// Context menu command that posts userTestRate for the current car under the stored user ID,
    /// with an empty callback.
    /// </summary>
    [ContextMenu("PushTestRating")]
    public void PushTestRate()
    {
        RateCar(new PushRateModel(AssistantLocator.Get<ISettingsAssistant>().Facebook_ID, CarManager.ins.currentCarData.GarageID, userTestRate), ()=> { });
    }

   

    /// <summary>
    /// Posts the player ID to the all-rates route. On success the decoded GarageRates replaces
    /// currentProfileRates before callback runs, so callback runs only on success.
    /// </summary>
    public void GetUserRates(string userFbID, Action<GarageRates> callback)
    {
        PhpRequest<GarageRates> request = new PhpRequest<GarageRates>(new PhpClient(), "Rates/GetAllPlayerRates");
        request.WithTokenAndNickname();
        Dictionary<string, string> jsonBody = new Dictionary<string, string>();
        jsonBody.Add("playerID", userFbID);
        // This body uses BestHTTP's JSON encoder, while the other requests here use
        // NewtonSoftSerializer.
        request.AddBytesData(BestHTTP.JSON.Json.Encode(jsonBody));
        request.Execute();
        request.WhenSuccess += delegate (GarageRates data)
        {
            currentProfileRates = data;
            callback?.Invoke(data);
            Debug.Log(request.stringData);
            Debug.Log(request.SucessResponseData);
            Debug.Log("get rate succes ");
        };
    }
    /// <summary>
    /// Serializes the rate model and posts it. callback runs only on success, and on error the
    /// response text is only logged.
    /// </summary>
    public void RateCar( PushRateModel carRate ,Action callback)
    {
        PhpRequest<PushRateModel> request = new PhpRequest<PushRateModel>(new PhpClient(), "Rates/PostRate");
        request.WithTokenAndNickname();
        request.AddBytesData(new NewtonSoftSerializer().Serialize(carRate));
        request.Execute();

        request.WhenSuccess += delegate (PushRateModel data)
        {

            callback?.Invoke();
            Debug.Log(request.stringData);
            Debug.Log(request.SucessResponseData);
            Debug.Log("post rate succes ");
        };
        request.WhenError += delegate ()
        {
            Debug.Log(request.stringData);

        };
    }
    /// <summary>
    /// Context menu command whose body is empty.
    /// </summary>
    [ContextMenu("LoadRating")]
    public void LoadPlayerCarsRates()
    {
    }
    #endregion

    /// <summary>
    /// Init completion handler that logs the current access token when one exists.
    /// </summary>
    private void OnInitComplete()
    {

        string log = string.Format(
            "OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
            FB.IsLoggedIn,
            FB.IsInitialized);
        if (AccessToken.CurrentAccessToken != null)
        {
            Debug.Log(AccessToken.CurrentAccessToken.ToString());
        }
    }


    /// <summary>
    /// Shared result handler for SDK calls. It returns on null and takes no action otherwise.
    /// </summary>
    protected void HandleResult(IResult result)
    {

        if (result == null)
        {
            return;
        }


    }

    /// <summary>
    /// Passed to FB.Init as the hide-Unity callback and only logs whether the game is shown.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game shown: " + isGameShown);
    }

    // Share Game  
    public void CallFBLoginForPublish()
    {

        // Asks for the publish_actions permission and sends the result to HandleResult.
        FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, this.HandleResult);
    }


    /// <summary>
    /// Clears the stored nickname and sets isFirstSync before logging out of the SDK.
    /// </summary>
    public void FacebookLogout()
    {
        AssistantLocator.Get<ISettingsAssistant>().nickname = string.Empty;
        AssistantLocator.Get<ISettingsAssistant>().isFirstSync = true;
        FB.LogOut();

    }

    /// <summary>
    /// Returns a fixed store page URL, used as the shared link.
    /// </summary>
    public string GetPlayUrl()
    {
        string url = "https://play.google.com/store/apps/details?id=com.SynevelGames.Lowriders.Comeback2";
        return url;
    }

    /// <summary>
    /// Does nothing until the SDK is set up. Otherwise it asks for publish permission and, if
    /// logged in afterwards, posts a feed story with the store URL, the current track name and the
    /// dance score.
    /// </summary>
    public void ShareGame(DanceResult danceResult, Action callback)
    {
        if (!FB.IsInitialized)
            return;

        FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, delegate (ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                string link = string.Empty;
                string url = GetPlayUrl();
                string name = "Lowriders Comeback 2";
                string caption = "Go dance with me in Lowriders Comeback 2";
                string description = string.Format("I danced to the music [{0}] competition and scored {1} points",MusicManager.ins.CurrentTrackName(),danceResult.score);
                string picture = "http://game-studio.example/img/fbImage.png";
                string source = string.Empty;

                // An empty link and source are passed as they are, while an empty url or picture
                // becomes a null Uri.
                FB.FeedShare(
                    link, string.IsNullOrEmpty(url) ? null : new Uri(url),
                    name,
                    caption,
                    description,
                    (string.IsNullOrEmpty(picture) ? null : new Uri(picture)),
                    source,
                    HandleResult
                );
            }
        });
    }

    /// <summary>
    /// Reads the user's friends and builds one model per entry from its id and name. callback gets
    /// the list only after every entry is converted.
    /// </summary>
    public void GetFriendsInGame(Action<List<FBUserModel>> callback)
    {
        List<FBUserModel> friends = new List<FBUserModel>();
        FB.API("/me/friends", HttpMethod.GET, delegate (IGraphResult result)
        {
            Debug.Log(result.RawResult);
            // The raw JSON is parsed with the SDK's MiniJSON into dictionaries and lists.
            Dictionary<string, object> response = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            List<object> data = response["data"] as List<object>;
            foreach (var item in data)
            {
                Dictionary<string, object> info = item as Dictionary<string, object>;
                string id = Convert.ToString(info["id"]);
                string name = Convert.ToString(info["name"]);
                Debug.Log("id : " + id + "   name : " + name);
                FBUserModel friend = new FBUserModel(name, id);
                friends.Add(friend);
            }
            callback(friends);
        });
    }

    /// <summary>
    /// Opens the app request dialog with a fixed message and passes the number of recipients in the
    /// reply's to list to callback.
    /// </summary>
    public void Invite(Action<int> callback)
    {
        // The app_non_users filter offers only friends who do not use the app.
        List<object> to = new List<object>() { "app_non_users" };
        string message = "Let's lowride together";
        string data = string.Empty;
        FB.AppRequest(message, null, to, null, null, data, string.Empty, delegate (IAppRequestResult result)
        {
            Dictionary<string, object> response = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            List<object> recipients = (List<object>)response["to"];
            callback(recipients.Count);

        });
    }


    /// <summary>
    /// Fetches users from the random users route and passes them to succes. Errors are ignored.
    /// </summary>
    public void Get5RandomUsers(Action<List<FBUserModel>> succes)
    {
        PhpRequest<List<FBUserModel>> phpRequestFbInvites = new PhpRequest<List<FBUserModel>>(new PhpClient(), "UserData/GetRandomUsers");
        phpRequestFbInvites.WithTokenAndNickname();
        phpRequestFbInvites.Execute();
        phpRequestFbInvites.WhenSuccess += delegate (List<FBUserModel> data)
        {
            succes?.Invoke(data);

        };
        phpRequestFbInvites.WhenError += delegate ()
        {

        };

    }






}
/// <summary>
/// Name and Facebook ID of a friend or backend user, with a parameterless constructor as well.
/// </summary>
public class FBUserModel
{
    public string Username;
    public string FacebookID;

    public FBUserModel(string UserName, string fbid)
    {
        Username = UserName;
        FacebookID = fbid;
    }
    public FBUserModel()
    {

    }
}

/// <summary>
/// One user's ratings, one CarRate per car, matched by GarageID.
/// </summary>
[Serializable]
public class ProfileRates
{
    public string userID;
    public List<CarRate> carsRates = new List<CarRate>();
}
/// <summary>
/// Body posted to the rating route: who rates, which car, and the rate.
/// </summary>
[Serializable]
public class PushRateModel
{
    public string playerID;
    public string GarageID;
    public UserRate rate;

    public PushRateModel()
    {

    }
    public PushRateModel(string playerID, string garageID, UserRate rate)
    {
        this.playerID = playerID;
        GarageID = garageID;

        this.rate = rate;
    }
}
/// <summary>
/// Reply of GetUserRates: a player's ratings, one per car.
/// </summary>
[Serializable]
public class GarageRates
{
    public string playerID;
    public List<CarRate> Cars = new List<CarRate>();
}
/// <summary>
/// All user rates for one car, with counts and an average. The constructor replaces the
/// initializer's list with a new empty one.
/// </summary>
[Serializable]
public class CarRate
{
    public string GarageID;
    public List<UserRate> rates = new List<UserRate>();

    public CarRate(string GarageID)
    {
        this.GarageID = GarageID;
        rates = new List<UserRate>();
    }

    public int RatesCount()
    {
        return rates.Count;
    }
    /// <summary>
    /// Counts only rates with a non-empty comment, so three rates with one blank comment give 2.
    /// </summary>
    public int CommentsCount()
    {
        int count = 0;
        foreach (var item in rates)
        {
            if (!string.IsNullOrEmpty(item.comment))
                count++;
        }
        return count;
    }
    public float CalculateRating()
    {
        // Average of rates, e.g. 4, 5 and 3 give 12 / 3 = 4; with no rates it is 0.
        float summaryRate = rates.Sum(s => s.rate);
        Debug.Log("Rate summary : " + summaryRate);
        float rate = RatesCount() > 0 ? (summaryRate / RatesCount()) : 0;
        Debug.Log("car  " + GarageID + "  rate : " + rate);

        return rate;
    }
    /// <summary>
    /// The average divided by 5 gives a fraction, not a percent: an average of 4 gives 0.8.
    /// </summary>
    public float RatingInPercents()
    {
        float rating = (CalculateRating() / 5);
        Debug.Log("rating in percents " + rating);
        return rating;
    }
    }

    /// <summary>
    /// One user's score for a car, with an optional comment and the commentator's name and ID.
    /// </summary>
    [Serializable]
public class UserRate
{
    public int rate;
    public string commentatorName;
    public string commentatorID;
    public string comment;
}
