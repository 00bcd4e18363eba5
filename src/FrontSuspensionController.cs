/*
 * Tilts this transform about its local X axis to raise or lower one front side of the car, from
 * buttons named after KeyCodes and polled through CrossPlatformInputManager. Holding the down or
 * up key eases the rotation toward downAngle or upAngle each frame. Y, I, or the side's own K or O
 * key trigger a hop: a 0.19 second tween to downAngle that, on completion, tweens back to upAngle
 * in 0.3 seconds. The up and down tweens are tagged so that starting one kills the other. Bot cars
 * skip input entirely, and a hydraulic sound can play on the press frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class FrontSuspensionController : MonoBehaviour
{

    public WheelSide side;
    public float speedLifting;
    public KeyCode keycodeUp;
    public KeyCode keycodeDown;
    /// <summary>
    /// 05f is simply 5 degrees.
    /// </summary>
    public float upAngle = 05f;
    public float downAngle = -20f;
    public string downId;
    public string upId;
    public EmulButton emulButton;
    private bool isEnabledhydraulicSound;
    public BaseCarController carController;
    // Start is called before the first frame update
    public void Start()
    {
        // Read once at Start, so a later change to the setting is not picked up.
        isEnabledhydraulicSound = AssistantLocator.Get<ISettingsAssistant>().hydraulicSound;

        // Built from the instance ID, so the tweens of two controllers never kill each other.
        downId = GetInstanceID()+ "Down";
        upId = GetInstanceID() + "Up"; 

        // These overwrite any key codes set on the component: LEFT uses keypad 9 and 6, any other
        // side keypad 7 and 4.
        if (side == WheelSide.LEFT)
        {
            keycodeUp = KeyCode.Keypad9;
            keycodeDown = KeyCode.Keypad6;
        }
        else
        {
            keycodeUp = KeyCode.Keypad7;
            keycodeDown = KeyCode.Keypad4;
        }
    }
    void Update()
    {
        if (carController.isBot)
        {
            return;
        }
        if (CrossPlatformInputManager.GetButton(keycodeDown.ToString()))
        {
            // LEFT passes true, which selects a yaw of 90 degrees; the other side uses -90.
            Down(side == WheelSide.LEFT ? true : false);
        }

        if (CrossPlatformInputManager.GetButton(keycodeUp.ToString()))
        {
            Up(side == WheelSide.LEFT ? true : false);
        }
        if (CrossPlatformInputManager.GetButton(KeyCode.Y.ToString()) 
         || CrossPlatformInputManager.GetButton(KeyCode.I.ToString()))
        {
            // Runs on every frame the key is held, not only on the press, so a new down tween
            // starts each frame.
            Hope();
        }
        if (CrossPlatformInputManager.GetButton(KeyCode.K.ToString()) && side == WheelSide.LEFT)
        {
            Hope();
        }
        else if (CrossPlatformInputManager.GetButton(KeyCode.O.ToString()) && side == WheelSide.RIGHT)
        {
            Hope();
        }

        if (isEnabledhydraulicSound)
        {
            // Sound plays only on the frame a hop key goes down; held frames stay silent.
            if (CrossPlatformInputManager.GetButtonDown(KeyCode.Y.ToString())
                 || CrossPlatformInputManager.GetButtonDown(KeyCode.I.ToString()))
            {
                AudioManager.CreatePlayAudioObject(AudioManager.ins.sfxHydraulicUp, true, Random.Range(0.7f, 1.1f));
            }
            else if (CrossPlatformInputManager.GetButtonDown(KeyCode.O.ToString()) && side == WheelSide.RIGHT ||
                   CrossPlatformInputManager.GetButtonDown(KeyCode.K.ToString()) && side == WheelSide.LEFT)
            {
                AudioManager.CreatePlayAudioObject(AudioManager.ins.sfxHydraulicUp, true, Random.Range(0.7f, 1.1f));
            }
        }
     

    }

    public void Hope()
    {
        FullWheelDown(side == WheelSide.LEFT ? true : false);
    }

    public void SuspensionUp()
    {
        FullWheelUp(side == WheelSide.LEFT ? true : false);
    }

    public void FullWheelUp(bool invert)
    {
        // Passing false kills the down tween without jumping it to its end, so its OnComplete does
        // not fire.
        DOTween.Kill(downId,false);
        if (invert)
        {
            transform.DOLocalRotate(new Vector3(upAngle, 90, 0), 0.3f).SetId(upId);
        }
        else
        {
            transform.DOLocalRotate(new Vector3(upAngle, -90, 0), 0.3f).SetId(upId);
        }
    }
    public void FullWheelDown(bool invert)
    {
        DOTween.Kill(upId,false);
        if (invert)
        {
            // On completion SuspensionUp tweens back to upAngle, which makes the dip and return
            // into one hop.
            transform.DOLocalRotate(new Vector3(downAngle, 90, 0), 0.19f).OnComplete(SuspensionUp).SetId(downId);
        }
        else
        {
            transform.DOLocalRotate(new Vector3(downAngle, -90, 0), 0.19f).OnComplete(SuspensionUp).SetId(downId);
        }
    }

    public void Up(bool invert)
    {

        if (invert)
        {
            // Quaternion.Lerp clamps t to 0..1. With speedLifting 5 at 60 fps, t is about 0.083,
            // closing roughly 8% of the remaining gap per frame.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(upAngle, 90, 0), Time.deltaTime * speedLifting);
        }
        else
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(upAngle, -90, 0), Time.deltaTime * speedLifting);
        }
    }
    public void Down(bool invert)
    {
        if (invert)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(downAngle, 90, 0), Time.deltaTime * speedLifting);
        }
        else
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(downAngle, -90, 0), Time.deltaTime * speedLifting);
        }
    }
}
