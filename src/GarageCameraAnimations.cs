/*
 * Moves the garage orbit camera for the tuning and decal screens. Tuning states tween the orbit's
 * angles and distance with DOTween, all tagged "CamRotate" so DisableCameraOrbit can kill them
 * before a new move. When the y tween completes, it resets rotation and hands control back to the
 * player. Decal sides instead snap the camera transform to a target and switch the orbit component
 * off so it stops moving the camera. A single instance is kept through ins.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GarageCameraAnimations : MonoBehaviour
{


    public static GarageCameraAnimations ins;
    public bl_CameraOrbit camOrbit;
    public Transform transformTopCameraTarget;
    public Transform transformLeftCameraTarget;
    public Transform transformRightCameraTarget;

    private Vector3 lastCamPos;
    private Vector3 lastCamRot;

    private void Awake()
    {
        // camOrbit is taken from this GameObject before the singleton check, which replaces any
        // value set in the inspector.
        camOrbit = GetComponent<bl_CameraOrbit>();
        if (ins == null)
        {
            ins = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    
    
    public void CameraToNormalPos()
    {
        camOrbit.enabled = true;
        EnableCameraOrbit();
    }
    
    
    
    /// <summary>
    /// Each group tweens to fixed values over one second; for example, RIMS goes to x 142, y 9 and
    /// distance 5. States outside the listed ones leave the camera alone.
    /// </summary>
    internal void PlayDetailsTuningAnimation(TuningDetailStates currentState)
    {
        if (currentState == TuningDetailStates.RIMS
            || currentState == TuningDetailStates.TIRES
            || currentState == TuningDetailStates.CURB_FEELERS)
        {
            // Disabling first kills any running CamRotate tweens so old and new targets don't
            // compete, and it blocks input during the move.
            DisableCameraOrbit();
            DOTween.To(() => camOrbit.x, x => camOrbit.x = x, 142f, 1f).SetId("CamRotate");
            // Only the y tween's OnComplete restores control; all three tweens use the same
            // one-second duration, so they finish together.
            DOTween.To(() => camOrbit.y, y => camOrbit.y = y, 9f, 1f).OnComplete(() =>
            {
                camOrbit.SetZeroRotation();
                EnableCameraOrbit();
            }).SetId("CamRotate");
            DOTween.To(() => camOrbit.Distance, y => camOrbit.Distance = y, 5, 1f).SetId("CamRotate");
        }
        else if (currentState == TuningDetailStates.COOLERS
                 || currentState == TuningDetailStates.VISORS)
        {
            DisableCameraOrbit();
            DOTween.To(() => camOrbit.x, x => camOrbit.x = x, 209f, 1f).SetId("CamRotate");
            DOTween.To(() => camOrbit.y, y => camOrbit.y = y, 22f, 1f).OnComplete(() =>
            {
                camOrbit.SetZeroRotation();
                EnableCameraOrbit();
            }).SetId("CamRotate");
            DOTween.To(() => camOrbit.Distance, y => camOrbit.Distance = y, 5.5f, 1f).SetId("CamRotate");
        }
        else if (currentState == TuningDetailStates.CONTINENTAL_KITS)
        {
            DisableCameraOrbit();
            DOTween.To(() => camOrbit.x, x => camOrbit.x = x, 11f, 1f).SetId("CamRotate");
            DOTween.To(() => camOrbit.y, y => camOrbit.y = y, 21f, 1f).OnComplete(() =>
            {
                camOrbit.SetZeroRotation();
                EnableCameraOrbit();
            }).SetId("CamRotate");
            DOTween.To(() => camOrbit.Distance, y => camOrbit.Distance = y, 5.6f, 1f).SetId("CamRotate");
        }
    }

    public void DecalsTopAnmation()
    {
        DisableCameraOrbit(true);
        
        
        // The current transform is stored in lastCamPos and lastCamRot before the camera is
        // snapped to the top target.
        lastCamPos = camOrbit.transform.position;
        lastCamRot = camOrbit.transform.eulerAngles;
        
        camOrbit.transform.position = transformTopCameraTarget.position;
        camOrbit.transform.rotation = Quaternion.Euler(transformTopCameraTarget.eulerAngles);
        // Switching the component off after placement stops the orbit script from overwriting the
        // snapped transform.
        camOrbit.enabled = false;
    }

    internal void SetSide(DecalSide decalSide)
    {
        if(decalSide == DecalSide.LEFT)
        {
            DecalsLeftAnimation();
        }
        else if (decalSide == DecalSide.RIGHT)
        {
            DecalsRightAnimation();
        }
        else if (decalSide == DecalSide.TOP)
        {
            DecalsTopAnmation();
        }
    }

    public void DecalsLeftAnimation()
    {
        camOrbit.enabled = true;
        DisableCameraOrbit(false);
        lastCamPos = camOrbit.transform.position;
        lastCamRot = camOrbit.transform.eulerAngles;
        
        camOrbit.transform.position = transformLeftCameraTarget.position;
        camOrbit.transform.rotation = Quaternion.Euler(transformLeftCameraTarget.eulerAngles);
        camOrbit.enabled = false;

        
    }

    public void DecalsRightAnimation()
    {
        
        camOrbit.enabled = true;
        DisableCameraOrbit(false);
        lastCamPos = camOrbit.transform.position;
        lastCamRot = camOrbit.transform.eulerAngles;
        
        camOrbit.transform.position = transformRightCameraTarget.position;
        camOrbit.transform.rotation = Quaternion.Euler(transformRightCameraTarget.eulerAngles);
        camOrbit.enabled = false;
    }


    public void SetDefaultPosition()
    {
    }


    public void DisableCameraOrbit(bool disableUpdate = false)
    {
        // Killing by id stops every CamRotate tween, including one whose OnComplete would
        // otherwise re-enable orbit partway through a new move.
        DOTween.Kill("CamRotate");
        camOrbit.InputLerp = 0;
        camOrbit.IsEnabledAllInput = false;
        camOrbit.isDisabledUpdateRotation = disableUpdate;
    }

    public void EnableCameraOrbit()
    {
        camOrbit.enabled = true;
        // Reverses each setting made by DisableCameraOrbit and also turns the component back on,
        // which the decal views switch off.
        camOrbit.InputLerp = 1;
        camOrbit.IsEnabledAllInput = true;
        camOrbit.isDisabledUpdateRotation = false;
    }
}
