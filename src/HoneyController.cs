/*
 * Shows honey flowing from a jar. When honey flows for the first time, it plays the juicy sound,
 * reveals the armature, sends the bees out and sets the global bear state to RUN. The no-honey
 * path also runs its effects only once: it stops and hides the armature.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.Events;

public class HoneyController : ExtendedInteractiveObject
{
    public UnityArmatureComponent honey;
    [SerializeField] GameObject honeyArmatureHolder;
    [SerializeField] BeeController bees;



    AudioSystem audio_honey;
    [SerializeField] AudioClip noJuicyAudioClip;
    [SerializeField] AudioClip juicyAudioClip;

    private void Awake()
    {
        audio_honey = GetComponent<AudioSystem>();
    }

    private void OnEnable()
    {
        // Honey flows on enable only after both the jar flip and the switch have been recorded
        // globally.
        if (ObjectStateList._instance.isFlip_Jar && ObjectStateList._instance.isUsed_Switch) { PlayHoneyAnimation(); }
    }

    void Start()
    {

    }

    bool isFirstPlay = true;
    bool isNoHoneyFirstPlay = true;

    public void PlayHoneyAnimation()
    {
        // Later calls skip this block and only restart the looping animation. The bees and the
        // bear state are therefore triggered a single time.
        if (isFirstPlay) {
            isFirstPlay = false;
            audio_honey.PlayAudio(juicyAudioClip);
            honeyArmatureHolder.SetActive(true);
            // A play count of -1 loops the default animation without end.
            honey.animation.Play(null, -1);
            bees.BeeFlyOut();
            ObjectStateList._instance.bearState_Runaway = ObjectStateList.BearState.RUN;
        }
        honey.animation.Play(null, -1);
        

        
    }

    public void PlayNoHoneyAnimation()
    {
        // Running this a second time does nothing, even if honey has flowed in between.
        if(isNoHoneyFirstPlay)
        {
            isNoHoneyFirstPlay = false;
            audio_honey.PlayAudio(noJuicyAudioClip);
            honey.animation.Stop();
            honeyArmatureHolder.SetActive(false);
        }
        
    }



}
