/*
 * Smoke starts hidden, and enabling the object shows the small smoke only in the Day state. When a
 * linked object completes it, big smoke replaces small, and CompleteAll passes completion on to
 * its own links and subscribers.
 */
using DigitalRubyShared;
using UnityEngine;

public class SmokeController : ExtendedInteractiveObject {
    public Transform smallSmoke;
    public Transform bigSmoke;
    public override void OnComplete() {
        bigSmoke.gameObject.SetActive(true);
        smallSmoke.gameObject.SetActive(false);
        CompleteAll();
    }

    private void Awake() {
        bigSmoke.gameObject.SetActive(false);
        smallSmoke.gameObject.SetActive(false);
    }


    private void OnEnable() {
        if (ObjectStateList._instance.dayNightState == ObjectStateList.DayNightState.Day) {
            smallSmoke.gameObject.SetActive(true);
        }
    }


}
