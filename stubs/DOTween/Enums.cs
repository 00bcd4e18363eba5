// Stand-in for DG.Tweening (DOTween plugin): the delegates and enums of its public API.
namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        /// <summary>Shortest way, never more than 360 degrees.</summary>
        Fast,
        /// <summary>Goes to the exact end angles, beyond 360 if asked.</summary>
        FastBeyond360,
        /// <summary>Adds the given angles to the start rotation around world axes.</summary>
        WorldAxisAdd,
        /// <summary>Adds the given angles to the start rotation around local axes.</summary>
        LocalAxisAdd
    }

    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }
}
