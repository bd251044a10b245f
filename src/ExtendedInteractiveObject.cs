/*
 * Links interactive objects into a completion chain. Complete(i) notifies the linked object at
 * index i, and CompleteAll notifies every linked object; both then raise OnCompleteEvent. A linked
 * object reacts by overriding OnComplete.
 */
using System;
using UnityEngine;

public class ExtendedInteractiveObject : InteractiveObject {

    [SerializeField]
    private ExtendedInteractiveObject[] onCompleteObjs;
    public event Action OnCompleteEvent;

    protected void Complete(int i) {
        // An index past the array end skips the linked call but still raises the event.
        if (onCompleteObjs != null && onCompleteObjs.Length > i) {
            onCompleteObjs[i].OnComplete();
        }
        if (OnCompleteEvent != null )
            OnCompleteEvent();
    }

    protected void CompleteAll() {
        if (onCompleteObjs != null) {
            for (int i = 0; i < onCompleteObjs.Length; ++i) {
                onCompleteObjs[i].OnComplete();
            }
        }
        if (OnCompleteEvent != null)
            OnCompleteEvent();
    }

    protected void CleanCompleteObjects() {
        Array.Clear(onCompleteObjs, 0, onCompleteObjs.Length);
    }

    /// <summary>
    /// 等待触发以后的动作
    /// </summary>
    public virtual void OnComplete() {
        
    }
}
