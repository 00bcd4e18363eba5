/*
 * Holds a symmetry target and type, also in edit mode, and has no behaviour of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SymetryModificator : MonoBehaviour {
    public Transform symetryObject;
    public SymetryType symetryType;
}
