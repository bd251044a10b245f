/*
 * Rotates a day or night dial about its z axis and keeps the local `state` in step with the global
 * `dayNightState`. On enable, it animates to the global state if the two differ, using
 * `defaultRotationSpeed` as the tween duration. `OnComplete` toggles the state with an `animTime`
 * tween and writes the result back to the global state.
 */
using DG.Tweening;
using UnityEngine;

public class DayNightController : ExtendedInteractiveObject
{
    public ObjectStateList.DayNightState state = ObjectStateList.DayNightState.Day;
    public float animTime;
    public float defaultRotationSpeed;


    void Start()
    {

    }


    void Update()
    {

    }

    public void OnEnable()
    {
        // Nothing happens when the local and global states already match.
        if (ObjectStateList._instance.dayNightState != state)
        {
            DebugText("Change DayNight State!");
            switch (ObjectStateList._instance.dayNightState)
            {
                case ObjectStateList.DayNightState.Night:
                    ToNight(defaultRotationSpeed);
                    break;
                case ObjectStateList.DayNightState.Day:
                    ToDay(defaultRotationSpeed);
                    break;
            }
        }
    }

    public override void OnComplete()
    {
        switch (state)
        {
            case ObjectStateList.DayNightState.Night:
                // This snap is repeated by `ToDay` and `ToNight`, which also set `state`. The
                // assignments that follow here therefore only restate the same values.
                transform.eulerAngles = new Vector3(0, 0, 0);
                ToDay(animTime);
                state = ObjectStateList.DayNightState.Day;
                break;
            case ObjectStateList.DayNightState.Day:
                transform.eulerAngles = new Vector3(0, 0, 180);
                ToNight(animTime);
                state = ObjectStateList.DayNightState.Night;
                break;
        }
        ObjectStateList._instance.dayNightState = state;
    }

    /// <summary>
    /// Snaps z to 0 and tweens it toward 179 over `time` seconds.
    /// </summary>
    public void ToDay(float time)
    {
        transform.eulerAngles = new Vector3(0, 0, 0);
        transform.DORotate(new Vector3(0, 0, 180 - 1), time);
        state = ObjectStateList.DayNightState.Day;
    }

    /// <summary>
    /// Snaps z to 180 and tweens it toward -1 over `time` seconds.
    /// </summary>
    public void ToNight(float time)
    {
        transform.eulerAngles = new Vector3(0, 0, 180);
        transform.DORotate(new Vector3(0, 0, 180 - 181), time);
        state = ObjectStateList.DayNightState.Night;
    }
}
