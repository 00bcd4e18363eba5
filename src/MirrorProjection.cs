/*
 * Holds only a left and a right transform reference and has no behaviour.
 */
using UnityEngine;

public class MirrorProjection : MonoBehaviour
{
    public Transform left;
    public Transform rigth;

}
