using UnityEngine;
using DG.Tweening;

public partial class SkinChangerManager
{
    private void contentMove(int index)
    {
        // One tween at a time: a new move replaces the one still running.
        TweenKill();
        Vector2 pos = GetContentPosition();
        pos.y = index * psr_ball.pageHeight;
        tween = DOTween.To(GetContentPosition, SetContentPosition, pos, 0.3f);
    }
}
