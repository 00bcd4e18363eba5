/*
 * Lets the player pick accelerometer, steering wheel or button steering: each Active method
 * highlights its image, stores the choice in als.SteerType and tells AlternativeInputManager to
 * change control type. On open, the saved type selects which Active method runs, so the highlight
 * matches the stored setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlSettingsDialog : BasePopUpDialog {
    public Image imgWheel, imgButtons, imgAccel;
    public SteeringType steeringType;

    protected override void OnOpen (params object[] param) {
        steeringType = (SteeringType) als.SteerType;
        // A stored value matching none of the three types leaves every image untouched.
        if (steeringType == SteeringType.ACCELEROMETER)
            ActiveAccel ();
        else if (steeringType == SteeringType.STEERING_WHEEL)
            ActiveWheel ();
        else if (steeringType == SteeringType.BUTTONS)
            ActiveButtons ();
        // The base opening runs only after the highlight has been set.
        base.OnOpen (param);
    }

    /// <summary>
    /// Each Active method enables its own image and disables the other two, keeping exactly one
    /// highlighted.
    /// </summary>
    public void ActiveAccel () {
        imgAccel.enabled = true;
        imgButtons.enabled = false;
        imgWheel.enabled = false;
        steeringType = SteeringType.ACCELEROMETER;
        als.SteerType = (int) steeringType;

        AlternativeInputManager.ins.ChangeControlType ();
    }

    public void ActiveButtons () {
        imgButtons.enabled = true;
        imgAccel.enabled = false;
        imgWheel.enabled = false;
        steeringType = SteeringType.BUTTONS;
        als.SteerType = (int) steeringType;

        AlternativeInputManager.ins.ChangeControlType ();
    }

    public void ActiveWheel () {
        imgWheel.enabled = true;
        imgButtons.enabled = false;
        imgAccel.enabled = false;
        steeringType = SteeringType.STEERING_WHEEL;
        als.SteerType = (int) steeringType;

        AlternativeInputManager.ins.ChangeControlType ();
    }
}
