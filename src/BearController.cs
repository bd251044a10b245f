/*
 * Runs a bear that walks a looping waypoint path while the player is away and stands idle while
 * the player is inside its trigger. Both triggers and animation frame events go through the
 * `state` property, whose setter leaves the old state and then enters the new one. Entering Walk
 * resumes the path tween and the bubble component, and leaving Walk pauses them. A tap always
 * resets the player position, and it plays a refuse animation only while the bear is idle. The end
 * of that refuse animation returns the bear to Idle.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;

public class BearController : ExtendedInteractiveObject
{

    /// <summary>
    /// `_state` starts as Null, the enum's default. The first assignment therefore skips the exit
    /// switch, and nothing is paused before `doPath` exists.
    /// </summary>
    enum InnerState
    {
        Null, Idle, Walk
    }
    InnerState _state;
    InnerState state
    {
        get => _state;
        // Assigning the same state again still runs the exit and the entry. For example, Walk to
        // Walk pauses the path and bubble and then plays them again.
        set
        {
            switch (_state)
            {
                case InnerState.Idle:
                    break;
                case InnerState.Walk:
                    doPath.Pause();
                    bubbleComponent.Pause();
                    break;
            }

            _state = value;
            switch (_state)
            {
                case InnerState.Idle:
                    // Clears any flip left by path movement, so the idle pose always faces the
                    // default way.
                    armature.armature.flipX = false;
                    DebugText("Change Armature to Idle");
                    armature.animation.FadeIn("idle", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
                    break;
                case InnerState.Walk:
                    doPath.Play();
                    bubbleComponent.Play();
                    armature.animation.FadeIn("walk", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
                    break;
            }
        }
    }

    public Transform[] paths;
    ResetPlayerPositionComponent resetPlayerPositionComponent;
    BubbleRepeatUsingTriggerComponent bubbleComponent;
    UnityArmatureComponent armature;
    Tween doPath = null;
    Vector3 lastPosInPath;

    void Start()
    {
        armature = GetComponentInChildren<UnityArmatureComponent>();
        resetPlayerPositionComponent = GetComponent<ResetPlayerPositionComponent>();
        audio_bear = GetComponent<AudioSystem>();

        armature.AddEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);

        // The waypoint positions are copied once here. Moving the `paths` transforms after Start
        // does not change the route.
        var paths = new Vector3[this.paths.Length];
        for (int i = 0; i < this.paths.Length; i++)
        {
            paths[i] = this.paths[i].position;
        }

        // The tween takes 30 seconds per lap at constant speed, repeats without end, and starts
        // paused. The closing `state = Walk` is what starts it.
        doPath = transform.DOPath(paths, 30f, PathType.Linear, PathMode.Full3D).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).Pause()
        .OnUpdate(() =>
        {
            // Compares x with the previous frame. Moving toward larger x flips the armature,
            // moving toward smaller x unflips it, and no x change keeps the current facing.
            // `lastPosInPath` starts at the zero vector, so the first update compares against the
            // origin.
            if (lastPosInPath.x < transform.position.x) armature.armature.flipX = true;
            if (lastPosInPath.x > transform.position.x) armature.armature.flipX = false;
            lastPosInPath = transform.position;
        });

        bubbleComponent = GetComponent<BubbleRepeatUsingTriggerComponent>();
        bubbleComponent.OnStepComplete += () =>
        {
            EventManager.Instance.TriggerIfNotTriggered((int)TriggerEventID.BearFirstBubble);
        };

        // This must stay last, because the Walk setter calls `doPath` and `bubbleComponent`, and
        // both are assigned above.
        state = InnerState.Walk;
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            DebugText("Detect Player");
            state = InnerState.Idle;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            state = InnerState.Walk;
        }
    }

    /// <summary>
    /// Reacts only to the refuse animation's completion frame event. Switching to Idle fades back
    /// into the idle loop.
    /// </summary>
    void OnAnimationEventHandler(string type, EventObject eventObject)
    {
        if (eventObject.name == "Bear_Refuse_Complete")
        {
            state = InnerState.Idle;
        }
    }

    public override void Tap(float tapPosX, float tapPosY, float tapPosZ)
    {
        base.Tap(tapPosX, tapPosY, tapPosZ);
        // Runs on every tap, whether the bear is idle or walking.
        resetPlayerPositionComponent.ResetPlayerPosition();
        // While walking, a tap does nothing beyond the base handling and the position reset.
        if (state == InnerState.Idle)
        {
            audio_bear.PlayAudio(refuseAudioClip);
            armature.armature.flipX = false;
            armature.animation.FadeIn("refuse", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
            EventManager.Instance.TriggerIfNotTriggered((int)TriggerEventID.BearRefuse);
        }
    }

    public override void LongPressExecuting(float pressX, float pressY, float pressZ, string pressTag)
    {
        if (pressTag == "Walkable")
        {
            resetPlayerPositionComponent.ResetPlayerPosition();
        }
    }


    
    AudioSystem audio_bear;
    [SerializeField] AudioClip refuseAudioClip;

}
