/*
 * Shows the first open parameter as text and the second as a sprite; a parameter of another type
 * becomes null.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAndImageDialog : BaseDialog {
    [SerializeField] private Image _img;
    [SerializeField] private Text _text;

    protected override void OnOpen(params object[] param) {
        _text.text = param[0] as string;
        _img.sprite = param[1] as Sprite;
    }
}
