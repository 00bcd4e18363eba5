/*
 * Destroys every child GameObject except those whose name equals beside, and returns the transform
 * for chaining.
 */
using UnityEngine;
using System;


public static class TransformEx {

    public static Transform Clear(this Transform transform, string beside = "") {
        foreach (Transform child in transform) {
            if (!child.name.Equals(beside)) {
                GameObject.Destroy(child.gameObject);
            }
        }
        return transform;
    }
}
