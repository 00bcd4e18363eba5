/*
 * Lists every location as a map item and routes a chosen location to its game. Each item gets its
 * data and a link back to this dialog, which it uses to call PlayLocation. The main camera is
 * turned off while the map is open and turned back on when it closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapDialog : BasePopUpDialog
{
    public MapDialogLocationItem prefabLocationItem;

    public Transform locationsContent;

	protected override void OnOpen (params object[] param)
	{
		foreach (LocationData locData in GameEventsManager.ins.locationsdata)
		{
			MapDialogLocationItem item = Instantiate(prefabLocationItem);
			item.transform.SetParent(locationsContent);
			// Reparenting keeps the world transform, so the local scale is reset to one after
			// SetParent.
			item.transform.localScale = Vector3.one;

			item.locationData = locData;
			item.mapDialog = this;
			item.UpdateView();
		}

		// The dialog passes itself as the key, and OnDialogClose passes the same one to
		// EnableCamera.
		MainCameraController.ins.DisableCamera(this);

		base.OnOpen (param);
	}

    internal void PlayLocation(LocationData locationData, bool isOpened)
    {
        // A location with no id does nothing.
        if (string.IsNullOrEmpty(locationData.locationID)) return;

		// An opened FreeRide location loads the City scene directly; every other case goes through
		// SelectEventDialog.
		if (locationData.locationID == "FreeRide" && isOpened)
		{
			ManagerLocator.Get<INavigationManager>().To("City")
				.WithParam(NavigationParameters.GAME_TYPE, GameTypes.FREE_RIDE).Go();

			return;
		}

		if (!_dialogManager.DialogIsOpened<SelectEventDialog>())
		{
	        _dialogManager.Open<SelectEventDialog>(false,null, locationData, isOpened);
		}
    }

	public override void OnDialogClose ()
	{
		MainCameraController.ins.EnableCamera(this);
	}

}
