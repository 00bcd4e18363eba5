/*
 * Each physics step sets the rigidbody's centre of mass to the COM transform's position, converted
 * into this object's local space.
 */
using UnityEngine;
using UnityEngine.UI;

public class CenterOfMassPosition : MonoBehaviour
{

    [SerializeField] Transform COM;
    [SerializeField] Rigidbody rb;


    public void ResetCom()
    {
        rb.centerOfMass = transform.InverseTransformPoint(COM.position);
    }
    public void FixedUpdate()
    {
        ResetCom();
    }

}
