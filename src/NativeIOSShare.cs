/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class NativeIOSShare : MonoBehaviour
{

}
