using Assets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its first open parameter as the message; `as string` turns a non-string argument into a
/// null text.
/// </summary>
public class MessageDialog : BasePopUpDialog
{
	[SerializeField] Text _text;

	protected override void OnOpen (params object[] param)
	{
		_text.text = param[0] as string;
	}
}
