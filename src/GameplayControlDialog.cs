using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The free-ride driving HUD: gas and brake buttons, steering by the control type chosen in the
/// settings (tilt, steering wheel or left/right buttons), the camera button and pause.
/// </summary>
public class GameplayControlDialog : BaseDialog
{
    public GameObject steeringWheelPanel;
    public GameObject steerButtonsPanel;
    /// <summary>
    /// The on-screen steering wheel, from -1 (full left) to 1 (full right).
    /// </summary>
    public Slider steeringWheel;

    private bool _gas;
    private bool _brake;
    private bool _left;
    private bool _right;

    protected override void OnOpen(params object[] param)
    {
        steeringWheel.minValue = -1f;
        steeringWheel.maxValue = 1f;
        steeringWheel.value = 0f;
        steeringWheel.onValueChanged.AddListener(SteerWheel);
        if (AlternativeInputManager.ins != null)
        {
            AlternativeInputManager.ins.OnChangeControlType += UpdateControls;
        }
        UpdateControls();
        base.OnOpen(param);
    }

    public override void OnDialogClose()
    {
        if (AlternativeInputManager.ins != null)
        {
            AlternativeInputManager.ins.OnChangeControlType -= UpdateControls;
        }
        _gas = _brake = _left = _right = false;
        SteerWheel(0f);
    }

    /// <summary>
    /// Shows the steering widget of the current control type; tilt steering needs none.
    /// </summary>
    public void UpdateControls()
    {
        var steerType = SteerType();
        steeringWheelPanel.SetActive(steerType == SteeringType.STEERING_WHEEL);
        steerButtonsPanel.SetActive(steerType == SteeringType.BUTTONS);
    }

    /// <summary>
    /// The HUD's inputs are added to the keyboard's, which the car's standard input writes in its
    /// FixedUpdate before this one; with that input off the HUD drives alone. Written here, before
    /// any Update, so the car's lights see the brake and reverse of this frame.
    /// </summary>
    private void FixedUpdate()
    {
        var car = CarManager.ins != null ? CarManager.ins.PlayerCarController : null;
        if (car == null)
        {
            return;
        }
        var vehicle = car.GetComponent<EVP.VehicleController>();
        if (vehicle == null)
        {
            return;
        }
        bool keysDrive = car.standartInput != null && car.standartInput.enabled;

        float steer = GetSteerInput();
        float throttle = _gas ? 1f : 0f;
        float brake = _brake ? 1f : 0f;

        vehicle.steerInput = Mathf.Clamp((keysDrive ? vehicle.steerInput : 0f) + steer, -1f, 1f);
        vehicle.throttleInput = Mathf.Clamp((keysDrive ? vehicle.throttleInput : 0f) + throttle, -1f, 1f);
        vehicle.brakeInput = Mathf.Clamp((keysDrive ? vehicle.brakeInput : 0f) + brake, 0f, 1f);
    }

    private SteeringType SteerType()
    {
        if (AlternativeInputManager.ins != null)
        {
            return AlternativeInputManager.ins.steerType;
        }
        return (SteeringType)als.SteerType;
    }

    private float GetSteerInput()
    {
        var input = AlternativeInputManager.ins;
        switch (SteerType())
        {
            case SteeringType.ACCELEROMETER:
                return input != null ? input.accelerometerSteerinput : 0f;
            case SteeringType.STEERING_WHEEL:
                return input != null ? input.steerWheelInput : 0f;
            case SteeringType.BUTTONS:
                return (_right ? 1f : 0f) - (_left ? 1f : 0f);
        }
        return 0f;
    }

    /// <summary>
    /// The steering wheel moved: its value becomes the wheel input of AlternativeInputManager.
    /// </summary>
    public void SteerWheel(float value)
    {
        if (AlternativeInputManager.ins != null)
        {
            AlternativeInputManager.ins.steerWheelInput = Mathf.Clamp(value, -1f, 1f);
        }
    }

    public void GasDown()
    {
        _gas = true;
    }

    public void GasUp()
    {
        _gas = false;
    }

    public void BrakeDown()
    {
        _brake = true;
    }

    public void BrakeUp()
    {
        _brake = false;
    }

    public void LeftDown()
    {
        _left = true;
    }

    public void LeftUp()
    {
        _left = false;
    }

    public void RightDown()
    {
        _right = true;
    }

    public void RightUp()
    {
        _right = false;
    }

    /// <summary>
    /// A tap of the camera button: presses and releases the C virtual button, which
    /// MainCameraManager reads next frame to switch to the next view.
    /// </summary>
    public void ChangeCamera()
    {
        CrossPlatformInputManager.SetButtonDown(KeyCode.C.ToString());
        CrossPlatformInputManager.SetButtonUp(KeyCode.C.ToString());
    }

    public void Pause()
    {
        var pauseDialog = _dialogManager.GetOpenedDialog<GameplayPauseDialog>();
        if (pauseDialog == null || !pauseDialog.IsOpened)
        {
            _dialogManager.Open<GameplayPauseDialog>(false, null);
        }
    }

    public override void BackButtonActions()
    {
        Pause();
    }
}
