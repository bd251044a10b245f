/*
 * While long-pressed, moves target left by moveSpeed per call until its x drops below leftMax. A
 * step taken at the limit can land up to one moveSpeed past it.
 */
using UnityEngine;

public class TelescopeRightController : InteractiveObject {
    public Transform target;
    public Transform leftMax;
    public float moveSpeed;
    public override void LongPressExecuting(float pressX, float pressY, float pressZ, string pressTag) {
        base.LongPressExecuting(pressX, pressY, pressZ, pressTag);
        if (target.position.x >= leftMax.position.x) {
            target.position += Vector3.left * moveSpeed;
        }
    }
}
