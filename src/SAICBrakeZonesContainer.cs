/*
 * In the editor, draws a translucent red box over the BoxCollider of each listed transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class SAICBrakeZonesContainer : MonoBehaviour
{
    public List<Transform> brakeZones = new List<Transform>();

    private void OnDrawGizmos()
    {
        for (int i = 0; i < brakeZones.Count; i++)
        {
            // Using the zone's local-to-world matrix makes the box follow its position, rotation
            // and scale.
            Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
            Gizmos.color = new Color(1, 0, 0, 0.25f);
            // Every listed entry needs a BoxCollider, or this lookup returns null.
            var boxCollider = brakeZones[i].GetComponent<BoxCollider>();
            Vector3 targetBox = boxCollider.size;
            // The box is drawn at the local origin, so the collider's center offset is not
            // applied.
            Gizmos.DrawCube(Vector3.zero, targetBox);
        }
        
    }
}
