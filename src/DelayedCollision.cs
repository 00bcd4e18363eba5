/*
 * One second after Start, turns on every BoxCollider on this GameObject, not its children, and
 * then calls ResetCom on cp, which must be assigned in the inspector.
 */
using System.Linq;
using UnityEngine;

public class DelayedCollision : MonoBehaviour {

    [SerializeField]
    private CenterOfMassPosition cp;

    // Use this for initialization
    void Start () {
        Invoke("EnableColliders", 1);
    }

    private void EnableColliders()
    {
        var newBoxColliders = GetComponents<BoxCollider>().ToList();

        foreach (var item in newBoxColliders)
        {
            item.enabled = true;
        }

        cp.ResetCom();
    }
}
