/*
 * Complete notifies OnCompleteEvent subscribers, then deactivates the GameObject, which stops any
 * subclass Update checks.
 */
using System;
using UnityEngine;

/// <summary>
/// 看起来不适合设计成GO上的组件形式
/// </summary>
public abstract class CustomTrigger : MonoBehaviour {
    public event Action OnCompleteEvent;

    protected void Complete () {
        if (OnCompleteEvent != null)
            OnCompleteEvent();
        this.gameObject.SetActive(false);
    }
}
