using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A popup that adds no members to BasePopUpDialog; all its behavior is inherited.
/// </summary>
public class NoInternetConnectionDialog : BasePopUpDialog
{
}
