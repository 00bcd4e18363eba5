// Stand-in for DG.Tweening (DOTween plugin, UI module): the Image colour shortcut.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            var t = DOTween.Colors(() => target.color, c => target.color = c, endValue, duration);
            t.target = target;
            return TweenManager.Add(t);
        }
    }
}
