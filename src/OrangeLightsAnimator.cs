/*
 * Pulses the _TintColor of a material with DOTween, from white to fullAlpha and back without end,
 * each way taking duration seconds, and kills tweens on the material when destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class OrangeLightsAnimator : MonoBehaviour
{
    public float duration;
    public Color fullAlpha = new Color(1f, 1f, 1f, 0f);
    public Material mat;

    private void Start()
    {
        mat.SetColor("_TintColor", Color.white);
        mat.DOColor(fullAlpha, "_TintColor", duration).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDestroy()
    {
        DOTween.Kill(mat);
    }
}
