/*
 * Turns a handle in discrete steps with vertical swipes and passes each step to the elevator. A
 * swipe up lowers the step count, with a floor of 0. A swipe down raises it, capped at
 * `liftTimes`. The handle then rotates to an absolute angle for that count, and after each
 * rotation `elevator.Lift` receives the count.
 */
using DG.Tweening;
using UnityEngine;

public class LiftingHandleController : InteractiveObject
{
    public int liftTimes;
    public Transform rotatePoint;
    public Vector3 rotationOnce;
    public float rotateOnceTime;
    public ElevatorController elevator;

    int currentliftTimes;

    AudioSystem audio_handle;
    [SerializeField] AudioClip handleAudioClip;

    void Start()
    {
        audio_handle = GetComponent<AudioSystem>();
    }
    public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY)
    {
        base.Swipe(startX, startY, endX, endY, velocityX, velocityY);


        // The sound plays even when the count is already clamped and does not change.
        if (velocityY > 0)
        {
            UpHandle();
            audio_handle.PlayAudio(handleAudioClip);

        }
        if (velocityY < 0)
        {
            DownHandle();
            audio_handle.PlayAudio(handleAudioClip);
        }
    }

    void UpHandle()
    {
        currentliftTimes--;
        if (currentliftTimes <= 0)
        {
            currentliftTimes = 0;
        }
        Rotate();
    }

    void DownHandle()
    {
        currentliftTimes++;
        if (currentliftTimes >= liftTimes)
        {
            currentliftTimes = liftTimes;
        }
        Rotate();
    }

    /// <summary>
    /// The rotation is absolute, not additive. For example, with `rotationOnce` (0,0,30) and a
    /// count of 2, the handle turns to (0,0,60).
    /// </summary>
    void Rotate()
    {
        rotatePoint.DORotate(rotationOnce * currentliftTimes, rotateOnceTime).SetEase(Ease.InOutCubic).OnComplete(() => {
            // The lambda reads `currentliftTimes` when the tween completes, so quick repeated
            // swipes pass the latest count.
            elevator.Lift(liftTimes, currentliftTimes);
        });
    }

}
