using DigitalRubyShared;
using UnityEngine;

/// <summary>
/// The game's start: recognises tap, double tap, swipe and long press through FingersScript and hands
/// each to the InteractiveObject under the finger, unless the close-up view is locked.
/// </summary>
public class GestureManager : MonoBehaviour
{
    string longPressTag;

    void Start()
    {
        var tap = new TapGestureRecognizer();
        tap.StateUpdated = TapCallback;
        var doubleTap = new TapGestureRecognizer();
        doubleTap.NumberOfTapsRequired = 2;
        doubleTap.StateUpdated = DoubleTapCallback;
        var swipe = new SwipeGestureRecognizer();
        swipe.StateUpdated = SwipeCallback;
        var longPress = new LongPressGestureRecognizer();
        longPress.StateUpdated = LongPressCallback;

        FingersScript.Instance.AddGesture(tap);
        FingersScript.Instance.AddGesture(doubleTap);
        FingersScript.Instance.AddGesture(swipe);
        FingersScript.Instance.AddGesture(longPress);
    }

    /// <summary>
    /// The object under a screen point and the world point hit; null when nothing is there or the
    /// close-up view is locked.
    /// </summary>
    InteractiveObject ObjectAt(float screenX, float screenY, out Vector3 point)
    {
        point = Vector3.zero;
        RaycastHit hit;
        if (MagnifySystem.Instance.IsLocked || !Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(screenX, screenY, 0)), out hit))
        {
            return null;
        }
        point = hit.point;
        return hit.collider.GetComponent<InteractiveObject>();
    }

    void TapCallback(GestureRecognizer gesture)
    {
        Vector3 point;
        InteractiveObject obj = ObjectAt(gesture.FocusX, gesture.FocusY, out point);
        if (gesture.State == GestureRecognizerState.Ended && obj != null)
        {
            obj.Tap(point.x, point.y, point.z);
        }
    }

    void DoubleTapCallback(GestureRecognizer gesture)
    {
        Vector3 point;
        InteractiveObject obj = ObjectAt(gesture.FocusX, gesture.FocusY, out point);
        if (gesture.State == GestureRecognizerState.Ended && obj != null)
        {
            obj.DoubleTap(point.x, point.y, point.z);
        }
    }

    void SwipeCallback(GestureRecognizer gesture)
    {
        var swipe = (SwipeGestureRecognizer)gesture;
        Vector3 point;
        InteractiveObject obj = ObjectAt(swipe.StartFocusX, swipe.StartFocusY, out point);
        if (gesture.State == GestureRecognizerState.Ended && obj != null)
        {
            obj.Swipe(swipe.StartFocusX, swipe.StartFocusY, swipe.FocusX, swipe.FocusY, swipe.VelocityX, swipe.VelocityY);
        }
    }

    /// <summary>
    /// The object where the press began gives its tag; each frame of the press goes to the object
    /// then under the finger, with that tag.
    /// </summary>
    void LongPressCallback(GestureRecognizer gesture)
    {
        Vector3 point;
        InteractiveObject obj = ObjectAt(gesture.FocusX, gesture.FocusY, out point);
        if (gesture.State == GestureRecognizerState.Began)
        {
            longPressTag = obj != null ? obj.LongPressBegan(point.x, point.y, point.z) : null;
        }
        else if (gesture.State == GestureRecognizerState.Executing && obj != null)
        {
            obj.LongPressExecuting(point.x, point.y, point.z, longPressTag);
        }
    }
}
