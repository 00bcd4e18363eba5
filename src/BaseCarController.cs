/*
 * Links a vehicle's EVP components to its front and back suspension controllers and triggers their
 * hops. Awake takes the suspension arrays from VehicleStandardInput and gives each controller a
 * back-reference to this car. Hop maps a dance move to a set of wheel hops, and the diagonal hops
 * pair one front side with the opposite back side. When CheckHeight is on, Update raycasts down
 * from a front suspension point each frame to measure ground distance. The bot hopping coroutine
 * polls that distance to fire front hops, and player cars get a downward push when M is released.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BaseCarController : MonoBehaviour
{
    EVP.VehicleController vController;
    EVP.VehicleAudio vAudio;

    [SerializeField]
    private Transform _frontSuspension;
    public bool CheckHeight;
    public float Distance;
    public float multiplyedDistance;
    public float fixedMaxDistance;

    public float multipler = 50;

    public EVP.VehicleStandardInput standartInput;

    public bool isBot;
    public bool isOnlineOpponent;

    public FrontSuspensionController[] frontSuspension;
    public BackSuspensionController[] backSuspension;

    public Coroutine hoppingCoroutine;

    void Awake ()
    {

        vController = GetComponent<EVP.VehicleController> ();
        vAudio = GetComponent<EVP.VehicleAudio> ();
        standartInput = GetComponent<EVP.VehicleStandardInput>();

        // Each suspension's Update reads carController.isBot, so it needs the reference set here.
        backSuspension = standartInput.suspensionControllersBack;
        frontSuspension = standartInput.suspensionControllersFront;

        foreach (var f in frontSuspension)
        {
            f.carController = this;
        }
        foreach (var b in backSuspension)
        {
            b.carController = this;
        }

    }

    public void PlayAnimationHoppingpose ()
    {
        foreach (var b in backSuspension) {
            b.AnimationLiftUp ();
        }
        ActiveCarEngine (false);
    }

    public void Handbrake (bool val)
    {
        vController.isEnabledHandbrake = val;
    }

    public void ActiveCarEngine (bool isActive)
    {
        vAudio.engine.idleVolume = isActive ? 1 : 0;
    }

    public void Update ()
    {
        if (CheckHeight)
        {
            Ray ray = new Ray(_frontSuspension.position, Vector3.down);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                Debug.DrawLine(_frontSuspension.position, hit.point, Color.blue);
                // Distance and the two values derived from it change only when the ray hits; e.g.
                // a hit 0.4 units below gives multiplyedDistance 20 with multipler 50, and
                // fixedMaxDistance keeps the largest such value seen.
                Distance = Vector3.Distance(_frontSuspension.position, hit.point);
                multiplyedDistance = Distance * multipler;
                fixedMaxDistance = Mathf.Max(fixedMaxDistance, multiplyedDistance);
            }
        }
        if (!isBot)
        {
            if (CrossPlatformInputManager.GetButtonUp(KeyCode.M.ToString()) || Input.GetKeyUp(KeyCode.M))
            {
                PushCarDown();
            }
        }
    }

    public void PushCarDown()
    {
        // The impulse follows the car's own down axis, not world down, so a tilted car is pushed
        // along its tilt.
        vController.GetComponent<Rigidbody>().AddForce(-transform.up * 1200, ForceMode.Impulse);
    }

    public void StopHopping ()
    {
        if (hoppingCoroutine != null) {
            StopCoroutine (hoppingCoroutine);
        }
    }

    public void BotHoppingStartCoroutine ()
    {
        // Only a car that is both a bot and an online opponent is refused; any other car, player
        // cars included, starts the loop.
        if (isBot && isOnlineOpponent)
            return;
        hoppingCoroutine = StartCoroutine (StartBotHopping ());
    }

    public IEnumerator StartBotHopping ()
    {
        while (true) {
            // Distance updates only while CheckHeight is on; otherwise the loop uses its last
            // value, and at its default of 0 the front wheels hop on every physics step.
            if (Distance <= 0.3f) {

                foreach (var f in frontSuspension) {

                    f.Hope ();
                }
            }
            yield return new WaitForFixedUpdate ();
        }
    }

    public void Hop (DanceMoves danceMove)
    {
        if (danceMove == DanceMoves.HOP_BACK)
        {
            BackHop();
        }
        else if (danceMove == DanceMoves.HOP_FRONT)
        {
            FrontHop();
        }
        else if (danceMove == DanceMoves.HOP_LEFT)
        {
            LeftHop();
        }
        else if (danceMove == DanceMoves.HOP_RIGHT)
        {
            RightHop();
        }
        else if (danceMove == DanceMoves.HOP_FULL)
        {
            FullHop();
        }
    }

    public void FrontHop ()
    {
        foreach (var f in frontSuspension) {

            f.Hope ();
        }
    }

    public void BackHop ()
    {
        foreach (var b in backSuspension) {
            b.Hope ();
        }
    }

    /// <summary>
    /// A left hop pairs the right front wheel with the left back wheel; RightHop mirrors this.
    /// </summary>
    public void LeftHop ()
    {
        foreach (var f in frontSuspension) {

            if (f.side == WheelSide.RIGHT) {
                f.Hope ();
            }
        }

        foreach (var b in backSuspension) {

            if (b.side == WheelSide.LEFT) {
                b.Hope ();
            }
        }
    }

    public void RightHop ()
    {
        foreach (var f in frontSuspension) {

            if (f.side == WheelSide.LEFT) {
                f.Hope ();
            }
        }

        foreach (var b in backSuspension) {

            if (b.side == WheelSide.RIGHT) {
                b.Hope ();
            }
        }
    }

    public void FullHop ()
    {
        foreach (var f in frontSuspension) {
            f.Hope ();
        }

        foreach (var b in backSuspension) {
            b.Hope ();
        }
    }
}
