/*
 * Adds to a wheel collider's suspension damper while the wheel is in the air, in proportion to the
 * largest ground distance a downward raycast has seen. That distance is cleared when the wheel
 * touches down or the car moves fast. In the air, damping = maxDamping + multipler * maxDistance,
 * so 100 + 50 * 2 gives 200. With loockDown set, it also copies its grandchild's local rotation.
 */
using UnityEngine;

public class DampingColibrator : MonoBehaviour {
    public bool loockDown;

	WheelCollider col;
    public float maxDamping;
    public float maxDistance;
    public float dumping;
    public float multipler;

    public Vector3 v3;

    public Rigidbody CarRigidbody;


    void Start()
    {
        col = this.GetComponent<WheelCollider>(); 
    }

    void FixedUpdate()
    {  
        if (CarRigidbody != null)
        {
            // A squared speed over 3 is a speed over about 1.73 units per second.
            if (CarRigidbody.velocity.sqrMagnitude > 3)
            {
              
                Reset();
                return;
            }
        }

       RaycastHit hit;
        Ray ray = new Ray(transform.position, -Vector3.up);
      

        if (Physics.Raycast(ray, out hit))
        {
            if (maxDistance < hit.distance)
            {
                maxDistance = hit.distance;
            }

        }

        if (col.isGrounded)
        {
            Invoke("Reset", 0.05f);
            
        }
        else
        {
            dumping = maxDamping + multipler * maxDistance;
           

            JointSpring tempSpring = col.suspensionSpring;



            tempSpring.damper = dumping;


            col.suspensionSpring = tempSpring;
        }


        if (loockDown)
        {

            transform.localRotation = transform.GetChild(0).transform.GetChild(0).transform.localRotation;
        }


    }

    void Reset() {
        maxDistance = 0;
    }
}
