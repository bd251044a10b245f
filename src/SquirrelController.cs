/*
 * Plays a DragonBones squirrel animation on swipes and gives its frame events sound. OnEnable sets
 * interactability from the shared day/night state. Start stops the armature's playback and
 * subscribes to frame events. An interactable leftward swipe fades in "amazed" the first time and
 * "Guiding" after that. Named frame events then play matching clips.
 */
using DragonBones;
using UnityEngine;

public class SquirrelController : ExtendedInteractiveObject
{
    public UnityArmatureComponent armature;
    /// <summary>
    /// Cleared after the first "amazed" and never reset here, so "amazed" plays once per instance.
    /// </summary>
    bool isFirst = true;

    AudioSystem audio_squirrel;
    [SerializeField] AudioClip amazedAudioClip;
    [SerializeField] AudioClip guidingAudioClip;
    [SerializeField] AudioClip windowOpenAudioClip;
    [SerializeField] AudioClip windowCloseAudioClip;


    /// <summary>
    /// Runs on every enable. Any state other than Day or Night leaves interactability unchanged.
    /// </summary>
    void OnEnable()
    {
        switch (ObjectStateList._instance.dayNightState)
        {
            case ObjectStateList.DayNightState.Night:
                SetInteractable(false);
                break;
            case ObjectStateList.DayNightState.Day:
                SetInteractable(true);
                break;
        }
    }

    private void Start()
    {
        this.audio_squirrel = this.GetComponent<AudioSystem>();

        this.armature.animation.Stop();
        this.armature.AddEventListener(EventObject.FRAME_EVENT, this.OnAnimationEventHandler);
    }


    public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY)
    {
        // The base swipe handling runs even when the squirrel isn't interactable.
        base.Swipe(startX, startY, endX, endY, velocityX, velocityY);
        if (!GetInteractable())
            return;
        // Only negative horizontal velocity counts. A fade time of 0 switches at once, and a play
        // count of 1 plays it once.
        if (velocityX < 0)
        {
            if (isFirst)
            {
                this.armature.animation.FadeIn("amazed", 0, 1);//一个layer可以有多个动画
                isFirst = false;
            }
            else
            {
                this.armature.animation.FadeIn("Guiding", 0, 1);//一个layer可以有多个动画
            }
        }

    }

    /// <summary>
    /// Each name is checked on its own. An unmatched event name plays nothing.
    /// </summary>
    void OnAnimationEventHandler(string type, EventObject eventObject)
    {
        if (eventObject.name == "Window_Open")
        {
            this.audio_squirrel.PlayAudio(windowOpenAudioClip);
        }
        if (eventObject.name == "Window_Close")
        {
            this.audio_squirrel.PlayAudio(windowCloseAudioClip);
        }

        if (eventObject.name == "Squirrel_Amazed")
        {
            this.audio_squirrel.PlayAudio(amazedAudioClip);
        }

        if (eventObject.name == "Squirrel_Guiding")
        {
            this.audio_squirrel.PlayAudio(guidingAudioClip);
        }
    }
}
