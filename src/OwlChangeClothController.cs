/*
 * A downward swipe (negative vertical velocity) plays a sound and moves moveTransform 1.5 units
 * down over animTime. It then waits afterAnimWaittingTime before releasing and finishing the
 * MagnifySystem. isAnimed is set before the coroutine starts and is never cleared, so the
 * animation runs once per component.
 */
using DigitalRubyShared;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class OwlChangeClothController : InteractiveObject {
    public float animTime;
    public float afterAnimWaittingTime;
    public Transform moveTransform;

    AudioSystem audio_owl;
    [SerializeField]
    AudioClip swipeAudioClip;

    bool isAnimed;

    // Start is called before the first frame update
    void Start() {
        audio_owl = GetComponent<AudioSystem>();
    }

    public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY) {
        base.Swipe(startX, startY, endX, endY, velocityX, velocityY);
        if (velocityY < 0) {
            if (isAnimed)
                return;
            isAnimed = true;
            StartCoroutine(Execute());
            audio_owl.PlayAudio(swipeAudioClip);
        }
    }

    IEnumerator Execute() {
        isAnimed = true;
        Vector3 start = moveTransform.position;
        Vector3 target = moveTransform.position + new Vector3(0, -1.5f, 0);
        float time = 0;
        // The lock is held across both the move and the wait; Release and Finish come only after
        // both loops end.
        MagnifySystem.Instance.Lock();
        while (time <= animTime) {
            time += Time.deltaTime;
            // time / animTime can go past 1 on the last frame, and Vector3.Lerp clamps it, so the
            // object ends exactly at target.
            moveTransform.position = Vector3.Lerp(start, target, time / animTime);
            yield return 0;
        }
        time = 0;
        while (time <= afterAnimWaittingTime) {
            time += Time.deltaTime;
            yield return 0;
        }
        MagnifySystem.Instance.Release();
        MagnifySystem.Instance.Finish();
    }
}
