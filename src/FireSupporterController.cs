/*
 * Runs a blower that plays its animation once per downward swipe. Frame events in the animation
 * trigger the up and down sounds. Each finished loop of the animation calls `CompleteAll`.
 */
using DragonBones;
using UnityEngine;

public class FireSupporterController : ExtendedInteractiveObject
{

    UnityArmatureComponent armature;

    AudioSystem audio_blower;
    [SerializeField] AudioClip blowerUpClip;
    [SerializeField] AudioClip blowerDownClip;

    void Awake()
    {
        armature = GetComponentInChildren<UnityArmatureComponent>();
        audio_blower = GetComponent<AudioSystem>();
    }

    void Start()
    {
        // Stopped at startup, so the blower rests until the first swipe.
        armature.animation.Stop();
        // The LOOP_COMPLETE listener fires `CompleteAll` once for every finished play of the
        // animation.
        armature.AddDBEventListener(EventObject.LOOP_COMPLETE, (type, eventObject) => { CompleteAll(); });
        armature.AddEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
    }

    public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY)
    {
        base.Swipe(startX, startY, endX, endY, velocityX, velocityY);
        // Only a negative vertical velocity plays the animation. Upward or purely horizontal
        // swipes do nothing beyond the base handling.
        if (velocityY < 0) { Play(); }
    }

    public void Play()
    {
        // A null name plays the armature's default animation, and a play count of 1 runs it once.
        armature.animation.Play(null, 1);

    }

    void OnAnimationEventHandler(string type, EventObject eventObject)
    {
        if (eventObject.name == "Blower_Up")
        {
            Debug.Log("PlaySound Effect");
            audio_blower.PlayAudio(blowerUpClip);
            
        }
        if(eventObject.name == "Blower_Down")
        {
            Debug.Log("PlaySound Effect");
            audio_blower.PlayAudio(blowerDownClip);
        }
    }
}
