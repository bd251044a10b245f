/*
 * Shows the bubble right away, then hides it once bubbleLastingTime has passed.
 */
using DG.Tweening;
using UnityEngine;

public class BubbleLastingComponent : BubbleComponent
{
    [SerializeField] protected int bubbleLastingTime;

    protected override void OnAwake()
    {
        bubble.SetActive(true);
        // Stored in bubbleAnim so the base class's Pause and Play can hold or resume the hide
        // timer.
        bubbleAnim = Utility.DelayAction(bubbleLastingTime, () =>
        {
            bubble.SetActive(false);
        }).Play();
    }
}
