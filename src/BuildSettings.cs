/*
 * Empty class that declares no fields or methods.
 */
using UnityEngine;

public class BuildSettings
{

}
