/*
 * Keeps a global registry of integer event IDs, with handlers attached per ID and a record of
 * which IDs have been raised. TriggerEventPost subscribes to its prerequisite IDs and fires
 * OnTriggerEvent once enough raises arrive. TriggerEventInstant passes that straight on by raising
 * its postTrigger IDs. Handlers must be added before an ID is raised, because earlier raises are
 * not replayed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TriggerEventPost {

    public event Action OnTriggerEvent;

    private int[] preTrigger;
    private int[] postTrigger;

    private int triggerSemaphore;

    public TriggerEventPost(int[] preTrigger = null, int[] postTrigger = null) {
        this.preTrigger = preTrigger;
        this.postTrigger = postTrigger;

        if (preTrigger != null) {
            for (int i = 0; i < preTrigger.Length; ++i) {
                EventManager.Instance.AddEvent(preTrigger[i], OnTriggered);
            }
        }
    }

    public void OnTriggered() {
        triggerSemaphore++;
        // This counts raises, not distinct IDs, and every raise past the threshold fires again.
        // For example, with preTrigger {A, B} it fires on the second raise of either ID. Through
        // TriggerIfNotTriggered each ID is raised at most once.
        if (triggerSemaphore >= preTrigger.Length) {
            if (OnTriggerEvent != null)
                OnTriggerEvent();
        }
    }

    public void Trigger() {
        if (postTrigger != null) {
            for (int i = 0; i < postTrigger.Length; ++i) {
                EventManager.Instance.TriggerIfNotTriggered(postTrigger[i]);
            }
        }
    }
}

public class TriggerEventInstant : TriggerEventPost {
    public TriggerEventInstant(int[] preTrigger = null, int[] postTrigger = null) : base(preTrigger, postTrigger) {
        OnTriggerEvent += Trigger;
    }

}

public class EventManager : MonoSingleton<EventManager> {
    private Dictionary<int, Action> actions = new Dictionary<int, Action>();
    /// <summary>
    /// Holds the IDs raised so far; IsTriggered reads it.
    /// </summary>
    private SortedSet<int> events = new SortedSet<int>();

    public void AddEvent(int eventID, Action action) {
        if (actions.ContainsKey(eventID)) {
            actions[eventID] += action;
        } else {
            actions[eventID] = action;
        }
    }

    public void RemoveEvent(int eventID, Action action) {
        if (actions.ContainsKey(eventID)) {
            actions[eventID] -= action;
        }
    }

    /// <summary>
    /// Raises an ID at most once: the first call records it and invokes its handlers, and later
    /// calls do nothing.
    /// </summary>
    public void TriggerIfNotTriggered (int eventID) {
        if (!events.Contains(eventID)) {
            events.Add(eventID);
            if (actions.ContainsKey(eventID)) {
                // After RemoveEvent takes off every handler, the stored delegate can be null, and
                // ?. covers that.
                actions[eventID]?.Invoke();
            }
        }
    }

    /// <summary>
    /// Records the ID if it is new, but invokes its handlers on every call.
    /// </summary>
    public void TriggerUnrelatedTriggered (int eventID) {
        if (!events.Contains(eventID)) {
            events.Add(eventID);
        }
        if (actions.ContainsKey(eventID)) {
            actions[eventID]?.Invoke();
        }
    }

    public bool IsTriggered(int triggerID) {
        return events.Contains(triggerID);
    }
}
