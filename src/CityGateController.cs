/*
 * Opens a gate with an upward swipe: the gate moves in a straight line to `endPoint` over
 * `moveTime` and then reports completion. `isAnim` is set and never cleared, so only the first
 * qualifying swipe moves the gate.
 */
using DG.Tweening;
using UnityEngine;

public class CityGateController : ExtendedInteractiveObject
{
    public Transform endPoint;
    public Transform gate;
    public float moveTime;

    bool isAnim;
    AudioSystem audio_gate;
    [SerializeField] AudioClip gateAudioClip;


    void Start()
    {
        audio_gate = GetComponent<AudioSystem>();
    }

    public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY)
    {
        base.Swipe(startX, startY, endX, endY, velocityX, velocityY);
        // Three conditions must all hold: the object is interactable, the gate has not moved yet,
        // and the swipe has a positive vertical velocity.
        if(GetInteractable() && !isAnim && velocityY > 0)
        {
            isAnim = true;
            gate.DOMove(endPoint.position, moveTime).SetEase(Ease.Linear).OnComplete(CompleteAll);
            audio_gate.PlayAudio(gateAudioClip);
        }
    }

}
