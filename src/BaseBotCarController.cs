/*
 * Subclass of BaseCarController that declares no members of its own.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BaseBotCarController : BaseCarController
{

}
