/*
 * On the trigger event, shows the bubble and starts a looping empty sequence. Each loop step flips
 * the bubble between shown and hidden and raises OnStepComplete.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class BubbleRepeatUsingTriggerComponent : BubbleComponent
{
    [SerializeField] protected int bubbleIntervalTime;
    [SerializeField] protected TriggerEventID triggerID;

    public event Action OnStepComplete;

    /// <summary>
    /// Passed to SetLoops, where DOTween reads -1 as looping forever.
    /// </summary>
    [SerializeField] protected int loopTimes = -1;

    protected override void OnAwake()
    {
        EventManager.Instance.AddEvent((int)triggerID, Trigger);
        bubble.SetActive(false);
    }

    private void Trigger()
    {
        bubble.SetActive(true);

        bubbleAnim = DOTween.Sequence()
            .SetDelay(bubbleIntervalTime)
            .SetLoops(loopTimes)
            .OnStepComplete(() =>
            {
                // Toggles visibility rather than setting it, so with visible first, the steps run
                // hide, show, hide and so on.
                bubble.SetActive(!bubble.activeSelf);
                OnStepComplete?.Invoke();
            })
            .Play();
    }
}
