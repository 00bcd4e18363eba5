/*
 * A screen message that shows its first parameter as text before the base class opens it; it needs
 * at least one parameter.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CityZoneSM : BaseScreenMessage
{
    public Text text;
    public override void OnOpen(System.Action onClose = null, params object[] param)
    {
        text.text = param[0].ToString();
        base.OnOpen(onClose, param);
    }
}
