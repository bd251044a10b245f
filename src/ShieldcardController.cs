using DigitalRubyShared;
using UnityEngine;
using DG.Tweening;


public class ShieldcardController : InteractiveObject {
    public Transform rotatePoint;
    public Vector3 rotation;
    public float upliftTime;
    public float layTime;

    public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY) {
        // Only an upward swipe (positive Y velocity) lifts the card.
        if (velocityY > 0) {
            uplift();
        }
    }

    void uplift() {
        // A repeated swipe ends the running lift or lay, and resetting to identity restarts the
        // lift from flat instead of from the current angle.
        rotatePoint.DOKill();
        rotatePoint.rotation = Quaternion.identity;
        rotatePoint.DORotate(rotation, upliftTime).SetEase(Ease.InFlash).OnComplete(lay);
    }

    void lay() {
        // Lay returns to zero and snaps to identity at the end to remove any leftover drift.
        rotatePoint.DORotate(Vector3.zero, layTime).SetEase(Ease.InQuad).OnComplete(() => {
            rotatePoint.rotation = Quaternion.identity;
            
        });
    }

    void BurstOpen() {

    }


}
