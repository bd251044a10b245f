/*
 * Adds frame time until maxTime is reached, then calls Complete, which deactivates this object.
 */
using UnityEngine;

public class CounterDownTrigger : CustomTrigger {
    public float maxTime;
    float time;

    private void Update() {
        if (time < maxTime) {
            time += Time.deltaTime;
        } else {
            Complete();
        }
    }
}
