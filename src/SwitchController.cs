/*
 * Turns a switch over rotateTimes swipes. Each swipe is ignored while a turn is animating or after
 * finishing; otherwise it plays a click and tweens rotatePoint one step further toward
 * rotationEnd, holding the MagnifySystem lock. When the last step's tween completes, it marks the
 * switch used, plays the success sound and finishes the MagnifySystem.
 */
using DigitalRubyShared;
using UnityEngine;
using DG.Tweening;

public class SwitchController : InteractiveObject {
    public Transform rotatePoint;
    public Vector3 rotationStart;
    public Vector3 rotationEnd;
    public int rotateTimes;
    public float rotateLastTime;
    AudioSystem audio_switch;

    [SerializeField]
    AudioSystem audio_switchInScene;

    [SerializeField]
    AudioClip[] switchAudioClips;

    [SerializeField]
    AudioClip successClip;

    int currentRotateTimes;

    bool isFinish;
    bool isAnim;
    // Start is called before the first frame update
    void Start() {
        audio_switch = GetComponent<AudioSystem>();
    }

    public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY) {
        base.Swipe(startX, startY, endX, endY, velocityX, velocityY);
        if (isFinish || isAnim)
            return;
        currentRotateTimes++;
        isAnim = true;
        audio_switch.PlayAudio(switchAudioClips);
        // For example, with rotateTimes 4 the swipes give ratios 0.25, 0.5, 0.75 and 1, and
        // Clamp01 keeps the ratio within 0 to 1.
        float ratio = Mathf.Clamp01(1f / rotateTimes * currentRotateTimes);
        Vector3 target = Vector3.Lerp(rotationStart, rotationEnd, ratio);
        MagnifySystem.Instance.Lock();
        rotatePoint.DORotate(target, rotateLastTime).SetEase(Ease.InOutCubic).Play().OnComplete(() =>{
            MagnifySystem.Instance.Release();
            isAnim = false;
            if (currentRotateTimes == rotateTimes) {
                isFinish = true;
                ObjectStateList._instance.isUsed_Switch = true;
                audio_switchInScene.PlayAudio(successClip);
                MagnifySystem.Instance.Finish();
            }
        });
    }

}
