/*
 * Moves one back-wheel suspension transform in local space from player input; bots skip all input.
 * Awake has to run first: it builds the up and down targets, this component's tween ids and the
 * keypad button names for its side. Held keypad buttons ease the wheel toward a target each frame,
 * Q and N start DOTween moves to the same targets, and H, I, Z or X start a hop. A hop tweens
 * toward a raised pose, and its completion calls JumpBack; each phase kills the other phase's
 * tweens by id.
 */
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.CrossPlatformInput;

public class BackSuspensionController : MonoBehaviour
{
    public float upDistance = -0.5f;
    public float midDistance = -0.26f;
    public float forwardDistance = -0.5f;
    public WheelSide side;
    public float downDisance = 0f;
    public float backDisance;
    public float speedLifting;
    public KeyCode keycodeUp;
    public KeyCode keycodeDown;
    public EmulButton emulButton;
    public string downId;
    public string upId;
    public float hopeUpDistance = 0;

    public Vector3 upLiftTarget;
    public Vector3 downLiftTarget;
    public BaseCarController carController;
    bool isEnabledhydraulicSound;
    public void Awake ()
    {
        isEnabledhydraulicSound = AssistantLocator.Get<ISettingsAssistant> ().hydraulicSound;

        // The up target puts forwardDistance on Y and upDistance on Z and keeps the current X, so
        // with the defaults it is (x, -0.5, -0.5); the down target uses backDisance and
        // downDisance the same way.
        upLiftTarget = new Vector3 (transform.localPosition.x, forwardDistance, upDistance);
        downLiftTarget = new Vector3 (transform.localPosition.x, backDisance, downDisance);

        // Ids built from this component's instance id let JumpUp and JumpBack kill only this
        // wheel's tweens.
        downId = GetInstanceID () + "Down";
        upId = GetInstanceID () + "Up";

        if (side == WheelSide.LEFT) {
            keycodeUp = KeyCode.Keypad8;
            keycodeDown = KeyCode.Keypad1;
        } 
        else {
            keycodeUp = KeyCode.Keypad5;
            keycodeDown = KeyCode.Keypad2;
        }
    }
    void Update ()
    {
        if (carController.isBot)
            return;

        if (Input.GetKey (KeyCode.Q) || CrossPlatformInputManager.GetButton (KeyCode.Q.ToString ())) {
            AnimationLiftUp ();
        }

        if (Input.GetKey (KeyCode.N) || CrossPlatformInputManager.GetButton (KeyCode.N.ToString ())) {
            AnimationLiftDown ();
        }

        // Down is tested first, so when both buttons are held the wheel moves down.
        if (CrossPlatformInputManager.GetButton (keycodeDown.ToString ())) {
            Down ();
        }
        else if (CrossPlatformInputManager.GetButton (keycodeUp.ToString ()))
        {
            Up ();
        }

        if (CrossPlatformInputManager.GetButton(KeyCode.H.ToString()) || CrossPlatformInputManager.GetButton(KeyCode.I.ToString()))
        {
            Hope();
        }
        if ((CrossPlatformInputManager.GetButton(KeyCode.Z.ToString()) && side == WheelSide.RIGHT)
            || (CrossPlatformInputManager.GetButton(KeyCode.X.ToString()) && side == WheelSide.LEFT))
        {
            Hope();
        }
        if (isEnabledhydraulicSound)
        {
            // GetButtonDown is true only on the press frame, so the clip plays once per press even
            // though Hope repeats on every held frame.
            if(CrossPlatformInputManager.GetButtonDown(KeyCode.H.ToString()) ||
                (CrossPlatformInputManager.GetButtonDown(KeyCode.I.ToString())
                || (CrossPlatformInputManager.GetButtonDown(KeyCode.Z.ToString()) && side == WheelSide.RIGHT)
                || (CrossPlatformInputManager.GetButtonDown(KeyCode.X.ToString()) && side == WheelSide.LEFT)))
                AudioManager.CreatePlayAudioObject(AudioManager.ins.sfxHydraulicBack, true, UnityEngine.Random.Range(0.9f, 1.2f));
        }
    }
    public void Hope()
    {
        JumpUp();
    }

    public void JumpUp()
    {
        DOTween.Kill(downId);
        // With the default forwardDistance of -0.5 the hop moves Y to -0.005 over 0.3 seconds;
        // only the Z tween's completion schedules JumpBack.
        transform.DOLocalMoveY(forwardDistance * 0.01f, 0.3f).SetId(upId);
        transform.DOLocalMoveZ(hopeUpDistance, 0.3f).SetId(upId).OnComplete(JumpBack);
    }

    public void JumpBack()
    {
        DOTween.Kill(upId);
        transform.DOLocalMoveY(backDisance, 0.3f).SetId(downId);
        transform.DOLocalMoveZ(midDistance, 0.3f).SetId(downId);
    }

    void Up ()
    {
        // Each frame closes a Time.deltaTime * speedLifting share of the remaining gap, e.g. 0.1
        // at 60 fps with speedLifting 6, so the wheel eases toward the target without reaching it;
        // Lerp clamps a product above 1, which snaps the wheel onto the target.
        transform.localPosition = Vector3.Lerp (transform.localPosition, upLiftTarget, Time.deltaTime * speedLifting);
    }

    void Down ()
    {
        transform.localPosition = Vector3.Lerp (transform.localPosition, downLiftTarget, Time.deltaTime * speedLifting);
    }

    public void AnimationLiftUp ()
    {
        transform.DOLocalMove (upLiftTarget, 2f).SetId ("AnimationLiftUp" + gameObject.GetInstanceID ());
    }

    public void AnimationLiftDown ()
    {
        transform.DOLocalMove (downLiftTarget, 1f).SetId ("AnimationLiftDown" + gameObject.GetInstanceID ());
    }
}
