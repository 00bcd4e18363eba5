/*
 * Base for pooled list items; Setup receives the item's index and the full data list.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PooledScrollRectElement<T> : MonoBehaviour {
    public abstract void Setup(int placement, List<T> allData);
}
