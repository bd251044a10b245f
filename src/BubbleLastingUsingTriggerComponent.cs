/*
 * Keeps the bubble hidden until the given trigger event fires. After bubbledelayTime it shows the
 * bubble, and after bubbleLastingTime more it hides it again.
 */
using DG.Tweening;
using UnityEngine;

public class BubbleLastingUsingTriggerComponent : BubbleComponent
{
    [SerializeField] protected float bubbledelayTime;
    [SerializeField] protected float bubbleLastingTime;
    [SerializeField] protected TriggerEventID triggerID;
    protected override void OnAwake()
    {
        // Registers Trigger for this event ID. Each time the event fires, one more show-and-hide
        // cycle is scheduled.
        EventManager.Instance.AddEvent((int)triggerID, Trigger);
        bubble.SetActive(false);
    }

    private void Trigger()
    {
        Utility.DelayAction(bubbledelayTime, () =>
        {
            bubble.SetActive(true);
            // This timer starts only when the bubble appears, so the two delays add up.
            Utility.DelayAction(bubbleLastingTime, () =>
            {
                bubble.SetActive(false);
            }).Play();
        }).Play();
    }
}
