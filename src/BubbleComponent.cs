/*
 * Base for speech-bubble components. It loads a bubble object by numeric ID, places it under a
 * chosen point and sets its flip and sorting layer. Subclasses then schedule when it shows or
 * hides. Pause and Play act on the bubbleAnim tween that the subclass stores.
 */
using PathologicalGames;
using UnityEngine;
using DG.Tweening;

public abstract class BubbleComponent : MonoBehaviour
{
    #region Fields


    private const string path = "Bubble/";
    [SerializeField] protected int bubbleID;
    [SerializeField] protected GameObject bubblePoint;
    [SerializeField] protected bool flipX;

    protected GameObject bubble;

    protected Tween bubbleAnim;

    #endregion

    #region Methods
    public void Awake()
    {
        // The resource path is "Bubble/" plus the ID, so an ID of 3 loads "Bubble/3".
        bubble = ResourceInterface.InstantiateGO(path + bubbleID, bubblePoint.transform, false);
        if (bubble == null)
        {
            Debug.LogError(path + bubbleID + " is null");
        }
        bubble.GetComponent<SpriteRenderer>().flipX = flipX;
        bubble.GetComponent<SpriteRenderer>().sortingLayerName = "ForeGround";
        // Runs after the bubble is created and set up, so subclasses can use it.
        OnAwake();
    }

    protected abstract void OnAwake();

    public void Pause()
    {
        bubbleAnim.Pause();
    }

    public void Play()
    {
        bubbleAnim.Play();
    }


    #endregion
}
