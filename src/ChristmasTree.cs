/*
 * On start, the first child is shown when the exclusive data's christmas flag is set.
 */
using UnityEngine;

public class ChristmasTree : MonoBehaviour {
    // Use this for initialization
    void Start() {
        if (ExclusiveManager.ins.data.christmas) {
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
