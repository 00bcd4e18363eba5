/*
 * Keeps the steering mode taken from the settings assistant and, in accelerometer mode, copies the
 * device's sideways tilt into a public field each frame. ChangeControlType re-reads the setting
 * and then notifies listeners.
 */
using UnityEngine;

public class AlternativeInputManager : MonoBehaviour
{

	public SteeringType steerType;

	
	public static AlternativeInputManager ins;

	// Use this for initialization
	void Start ()
	{

		// The first instance becomes the shared one, and any later copy destroys its GameObject.
		if (ins == null)
		{
			ins = this;
		} else
		{
			Destroy (this.gameObject);
		}

		steerType = (SteeringType)AssistantLocator.Get<ISettingsAssistant> ().SteerType;
	}

	// Update is called once per frame
	public void Update ()
	{

		if (steerType == SteeringType.ACCELEROMETER)
		{
			// Tilt along the device x axis is measured in g, so it is near zero when the device is
			// held level.
			accelerometerSteerinput = Input.acceleration.x;
		}
	}

	public System.Action OnChangeControlType;

	public void ChangeControlType ()
	{
		steerType = (SteeringType)AssistantLocator.Get<ISettingsAssistant> ().SteerType;

		if (OnChangeControlType != null)
		{
			OnChangeControlType ();
		}
	}

	#region accelerometer

	public float accelerometerSteerinput;

	#endregion
    

	#region steerWheel

	public float steerWheelInput;

	#endregion



}
