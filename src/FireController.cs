/*
 * Counts supports for a small fire, but only at night. When the count reaches `maxSupportTimes`,
 * the small fire becomes a big fire. The global state then switches to day, the owl state is set
 * to FLY, and completion is reported.
 */
using DragonBones;
using UnityEngine;

public class FireController : ExtendedInteractiveObject
{

    public Transform smallFire;
    public Transform bigFire;
    public int maxSupportTimes;
    bool isNight = false;
    AudioSystem audio_fire;
    [SerializeField] AudioClip smallFireAudioClip;
    [SerializeField] AudioClip bigFireAudioClip;
    [SerializeField] AudioClip bigFireActiveLong;
    int counter = 0;

    private void OnEnable()
    {
        // `isNight` is only ever set to true here. It is never cleared on a later enable by day.
        if (ObjectStateList._instance.dayNightState == ObjectStateList.DayNightState.Night) { isNight = true; }
    }

    public override void OnComplete()
    {
        // By day the counter stays unchanged, so daytime completions never advance the fire.
        if (isNight) { counter++; audio_fire.PlayAudio(smallFireAudioClip);  }
        // This is an equality test, so the big-fire switch runs at the moment the count reaches
        // exactly `maxSupportTimes`.
        if (counter == maxSupportTimes)
        {
            bigFire.gameObject.SetActive(true);
            smallFire.gameObject.SetActive(false);
            audio_fire.PlayAudio(bigFireAudioClip);
            audio_fire.PlayAudio(bigFireActiveLong);
            CompleteAll();
            ObjectStateList._instance.dayNightState = ObjectStateList.DayNightState.Day;
            ObjectStateList._instance.owlState = ObjectStateList.OwlState.FLY;
            CleanCompleteObjects();
        }
    }

    private void Awake()
    {
        audio_fire = GetComponent<AudioSystem>();
    }


}
