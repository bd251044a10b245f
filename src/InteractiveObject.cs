using UnityEngine;

/// <summary>
/// Base of the objects the player touches; GestureManager hands each gesture to the one under the finger.
/// </summary>
public class InteractiveObject : MonoBehaviour
{
    /// <summary>
    /// Tag a long press begun on this object carries to every object it passes over.
    /// </summary>
    protected string longpressTag;

    [SerializeField]
    bool interactable = true;

    public virtual void Tap(float tapPosX, float tapPosY, float tapPosZ)
    {
    }

    public virtual void DoubleTap(float tapPosX, float tapPosY, float tapPosZ)
    {
    }

    public virtual void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY)
    {
    }

    public virtual string LongPressBegan(float startX, float startY, float startZ)
    {
        return longpressTag;
    }

    public virtual void LongPressExecuting(float pressX, float pressY, float pressZ, string pressTag)
    {
    }

    public bool GetInteractable()
    {
        return interactable;
    }

    public void SetInteractable(bool value)
    {
        interactable = value;
    }

    protected void DebugText(string format, params object[] args)
    {
        Debug.Log(string.Format(format, args));
    }
}
