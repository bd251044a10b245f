/*
 * Completes once when a Player-tagged collider enters or stays in this trigger, but only after the
 * delayed action started in Start sets isDelay. The Stay check covers a player already inside when
 * that happens.
 */
using DG.Tweening;
using UnityEngine;

public class SceneTrigger : CustomTrigger {
    public int delayTriggerTime;
    bool isDelay;
    bool isTriggerred;
    void Start() {
        Utility.DelayAction(delayTriggerTime, () => isDelay = true).Play();
    }

    private void OnTriggerEnter(Collider other) {
        if (!isTriggerred && other.tag.Equals("Player") && isDelay) {
            isTriggerred = true;
            Complete();
        }
    }

    private void OnTriggerStay(Collider other) {
        if (!isTriggerred && other.tag.Equals("Player") && isDelay) {
            isTriggerred = true;
            Complete();
        }
    }
}
