using System;
using DG.Tweening;

public static class Utility
{
    /// <summary>
    /// A tween that calls action once delay seconds have passed.
    /// </summary>
    public static Tween DelayAction(float delay, Action action)
    {
        return DOTween.Sequence().SetDelay(delay).OnComplete(() => action());
    }
}
