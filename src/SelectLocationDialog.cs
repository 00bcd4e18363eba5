using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no members, so all behaviour comes from BaseDialog.
/// </summary>
public class SelectLocationDialog : BaseDialog
{
}
