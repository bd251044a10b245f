/*
 * Opens a six-piece curtain with horizontal swipes. A leftward swipe animates pieces 0 to 2, and a
 * rightward swipe animates pieces 3 to 5. Each side opens only once. Each side runs as a coroutine
 * wrapped in a Command, and that coroutine lerps local position and Euler rotation toward the
 * targets in `positions` and `rotations`. Both arrays therefore need at least six entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CurtainController : InteractiveObject
{
    public Transform[] curtains;
    Collider cld_curtains;
    public Vector3[] positions;
    public Vector3[] rotations;
    public float lastingTime;

    AudioSystem audio_curtain;
    [SerializeField] AudioClip curtainLeftAudioClip;
    [SerializeField] AudioClip curtainRightAudioClip;

    /// <summary>
    /// Each flag is set before its side's coroutine starts, so a repeat swipe in the same direction
    /// is ignored.
    /// </summary>
    bool leftExecuted = false;
    bool rightExecuted = false;

    ICommand left;
    ICommand right;

    void Awake()
    {
        left = new Command(() => { StartCoroutine(OpenLeft()); }, null);
        right = new Command(() => { StartCoroutine(OpenRight()); }, null);

        cld_curtains = GetComponent<Collider>();
        audio_curtain = GetComponent<AudioSystem>();
    }

    private void OnEnable()
    {
    }


    public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY)
    {
        base.Swipe(startX, startY, endX, endY, velocityX, velocityY);
        if (!GetInteractable()) { return; }
        // One swipe triggers at most one side. A velocity of zero triggers neither side.
        if (velocityX < 0 && !leftExecuted)
        {
            audio_curtain.PlayAudio(curtainLeftAudioClip);
            leftExecuted = true;
            left.Execute();
        }
        if (velocityX > 0 && !rightExecuted)
        {
            audio_curtain.PlayAudio(curtainRightAudioClip);
            rightExecuted = true;
            right.Execute();
        }
    }

    IEnumerator OpenLeft()
    {
        // `StartCoroutine` runs this code synchronously up to the first yield. The side opened
        // second therefore sees both flags set and turns off the collider, which stops further
        // swipes from reaching the curtain.
        if (leftExecuted && rightExecuted) { cld_curtains.enabled = false; }
        float time = 0;

        // Start values are captured when the side begins, so each piece moves from wherever it
        // currently sits.
        Vector3 p0 = curtains[0].localPosition;
        Vector3 p1 = curtains[1].localPosition;
        Vector3 p2 = curtains[2].localPosition;
        Vector3 r0 = curtains[0].localEulerAngles;
        Vector3 r1 = curtains[1].localEulerAngles;
        Vector3 r2 = curtains[2].localEulerAngles;


        // time advances first, so the last frame reaches lastingTime and Lerp, which clamps, lands
        // on the target.
        while (time < lastingTime)
        {
            time += Time.deltaTime;
            curtains[0].localPosition = Vector3.Lerp(p0, positions[0], time / lastingTime);
            curtains[1].localPosition = Vector3.Lerp(p1, positions[1], time / lastingTime);
            curtains[2].localPosition = Vector3.Lerp(p2, positions[2], time / lastingTime);
            // Euler angles are lerped component by component with no wrap-around. A move from 350
            // to 10 degrees sweeps back through 180 instead of crossing 0.
            curtains[0].localEulerAngles = Vector3.Lerp(r0, rotations[0], time / lastingTime);
            curtains[1].localEulerAngles = Vector3.Lerp(r1, rotations[1], time / lastingTime);
            curtains[2].localEulerAngles = Vector3.Lerp(r2, rotations[2], time / lastingTime);
            yield return 0;
        }

    }

    IEnumerator OpenRight()
    {
        // This mirrors `OpenLeft` for pieces 3 to 5 and uses the same collider check.
        if (leftExecuted && rightExecuted) { cld_curtains.enabled = false; }
        float time = 0;

        Vector3 p3 = curtains[3].localPosition;
        Vector3 p4 = curtains[4].localPosition;
        Vector3 p5 = curtains[5].localPosition;
        Vector3 r3 = curtains[3].localEulerAngles;
        Vector3 r4 = curtains[4].localEulerAngles;
        Vector3 r5 = curtains[5].localEulerAngles;

        // If `lastingTime` is zero or less, the loop never runs and these pieces stay where they
        // are.
        while (time < lastingTime)
        {
            time += Time.deltaTime;
            curtains[3].localPosition = Vector3.Lerp(p3, positions[3], time / lastingTime);
            curtains[4].localPosition = Vector3.Lerp(p4, positions[4], time / lastingTime);
            curtains[5].localPosition = Vector3.Lerp(p5, positions[5], time / lastingTime);
            curtains[3].localEulerAngles = Vector3.Lerp(r3, rotations[3], time / lastingTime);
            curtains[4].localEulerAngles = Vector3.Lerp(r4, rotations[4], time / lastingTime);
            curtains[5].localEulerAngles = Vector3.Lerp(r5, rotations[5], time / lastingTime);
            yield return 0;
        }
    }


}
