/*
 * While long-pressed, moves target right by moveSpeed per call until its x passes rightMax. A step
 * taken at the limit can land up to one moveSpeed beyond it.
 */
using DigitalRubyShared;
using UnityEngine;

public class TelescopeLeftController : InteractiveObject {
    public Transform target;
    public Transform rightMax;
    public float moveSpeed;
    public override void LongPressExecuting(float pressX, float pressY, float pressZ, string pressTag) {
        base.LongPressExecuting(pressX, pressY, pressZ, pressTag);
        if (target.position.x <= rightMax.position.x) {
            target.position += Vector3.right * moveSpeed;
        }
    }


}
