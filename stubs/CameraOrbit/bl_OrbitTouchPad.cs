// Stand-in for bl_OrbitTouchPad (bl camera orbit plugin): the touch zone that feeds the orbit; no touch input here.
using UnityEngine;

public class bl_OrbitTouchPad : MonoBehaviour
{
}
