/*
 * Lets the player tip a honey jug with a horizontal swipe once the owl state is FLY. The single
 * successful swipe plays the pour animation and its sound, records `isFlip_Jar` globally and
 * reports completion. `HoneyController` checks that same flag on enable.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

public class HoneyJugController : ExtendedInteractiveObject
{
    public UnityArmatureComponent honey;
    [SerializeField] GameObject honeyArmatureHolder;
    bool isAnim = false;

    AudioSystem audio_honey;
    [SerializeField] AudioClip pullDownAudioClip;

    private void OnEnable()
    {
        // The holder is shown with its animation stopped, so the jug appears still until the
        // swipe.
        if(ObjectStateList._instance.owlState == ObjectStateList.OwlState.FLY) {
            honeyArmatureHolder.SetActive(true);
            honey.animation.Stop();
            SetInteractable(true);
        }
    }

    void Start()
    {
        audio_honey = GetComponent<AudioSystem>();
    }

    public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY)
    {
        base.Swipe(startX, startY, endX, endY, velocityX, velocityY);
        // Any sideways swipe counts in either direction, and `isAnim` limits the action to one
        // time.
        if(GetInteractable() && velocityX != 0 && !isAnim)
        {
            isAnim = true;
            honey.animation.Play();
            audio_honey.PlayAudio(pullDownAudioClip);
            ObjectStateList._instance.isFlip_Jar = true;
            CompleteAll();
        }
    }


}
