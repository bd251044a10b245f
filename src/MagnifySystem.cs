using UnityEngine;

/// <summary>
/// The close-up view; while locked, GestureManager hands no gesture on.
/// </summary>
public class MagnifySystem : MonoSingleton<MagnifySystem>
{
    public bool IsLocked { get; private set; }

    public void Lock()
    {
        IsLocked = true;
    }

    public void Release()
    {
        IsLocked = false;
    }

    /// <summary>
    /// Closes the close-up.
    /// </summary>
    public void Finish()
    {
        gameObject.SetActive(false);
    }
}
