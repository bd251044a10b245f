/*
 * Shows or hides the bear and its jar whenever the object is enabled, based on the global day or
 * night state. The bear and jar are visible and animated only at night. The bear's sleep frame
 * event plays a sleep sound, again only at night.
 */
using UnityEngine;
using DragonBones;

public class BearSleepOrRunController : MonoBehaviour
{

    public enum State { run, sleep }
    public UnityArmatureComponent bear;
    public State state;

    AudioSystem audio_bear;

    [SerializeField] GameObject jar;
    [SerializeField] AudioClip bearSleepAudioClip;
    [SerializeField] PageBehavior detectPage;


    private void OnEnable()
    {
        if (ObjectStateList._instance.dayNightState == ObjectStateList.DayNightState.Day)
        {
            bear.gameObject.SetActive(false);
            // The null check covers an armature whose animation is not yet available when it is
            // disabled or re-enabled.
            if (bear.animation != null) bear.animation.Stop();
            jar.SetActive(false);
        }
        else
        {
            bear.gameObject.SetActive(true);
            if (bear.animation != null) bear.animation.Play();
            jar.SetActive(true);
        }

    }

    void Start()
    {
        audio_bear = GetComponent<AudioSystem>();
        bear.AddEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
    }

    void OnAnimationEventHandler(string type, EventObject eventObject)
    {
        // The day or night state is checked again here because the global state can change while
        // the bear is still visible.
        if(eventObject.name == "Bear_Sleep" && ObjectStateList._instance.dayNightState == ObjectStateList.DayNightState.Night)
        {
            audio_bear.PlayAudio(bearSleepAudioClip);
        }
    }



}
