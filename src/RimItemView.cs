using UnityEngine;

/// <summary>
/// One entry of the rims list in BuyRimsDialog, which creates it and sets nothing on it.
/// </summary>
public class RimItemView : MonoBehaviour
{
}
