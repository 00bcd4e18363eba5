/*
 * Fills the info popup from GameEventsManager's selected event: a display name for its game type
 * and the name of its location, looked up through GameSceneController.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventInfoDialog : BasePopUpDialog
{
    BaseGameEvent eventData;

    [SerializeField]
    Text gameTypeNameText;

    [SerializeField]
    Text locationNameText;

    protected override void OnOpen(params object[] param)
    {
        string uid = param[0] as string;
        eventData = GameEventsManager.ins.selectedEvent;
        gameTypeNameText.text = GetNameGametype(eventData.gametype);

        LocationParams locationParams = GameSceneController.ins.GetLocationData(eventData.locationData.locationID);
        // When the lookup returns null, the location text keeps whatever it showed before.
        if (locationParams != null)
        {
            locationNameText.text = locationParams.locationName;
        }

            base.OnOpen(param);
    }

    /// <summary>
    /// Maps each type to fixed text, with RACE shown as "RACING". Any other type gives an empty
    /// string.
    /// </summary>
    public string GetNameGametype(GameTypes gametypes){

        switch(gametypes){
            case GameTypes.DANCING:
                return "DANCING";

            case GameTypes.HOPPING:
                return "HOPPING";

            case GameTypes.RACE:
                return "RACING";

            default:
                return string.Empty;
        }
    }

}
