/*
 * Tests that each build a small scene inside Kit.Load and then drive one interactive prop with
 * swipes, taps, long presses and simulated time through Kit.Run. Results are checked on
 * transforms, armature animation names, EventManager trigger IDs and the clips that Kit.Played
 * reports for a component. Kit.Set assigns fields by name, so the field-name strings must match
 * the controllers' fields. Many steps assert that a repeated or wrong-direction gesture changes
 * nothing, so the order of gestures and waits within a test matters.
 */
using System.Linq;
using DragonBones;
using Pathfinding;
using UnityEngine;
using Xunit;

public class PropTests
{
    [Fact]
    public void BearWalksIdlesRefusesAndResets()
    {
        // These locals are filled inside the Load lambda and read after it, so the test relies on
        // Load having run the lambda before it returns.
        Transform catPoint = null, resetPoint = null;
        BearController bear = null;
        PageBehavior house = null;
        Kit.Load(() =>
        {
            catPoint = Kit.World();
            resetPoint = Kit.Point(9);
            Engine.AddResource("Bubble/0", Kit.Add<SpriteRenderer>("Bubble").gameObject);
            house = Kit.Set(Kit.Add<PageBehavior>("House"), "pageFloor", resetPoint, "pageWall", resetPoint, "defaultActiveState", true);
            bear = Kit.AddWithAudio<BearController>("Bear", "refuseAudioClip", Kit.Clip("refuse"));
            bear.paths = new[] { Kit.Point(3) };
            Kit.Set(bear.gameObject.AddComponent<BubbleRepeatUsingTriggerComponent>(), "bubblePoint", bear.gameObject);
            Kit.Set(bear.gameObject.AddComponent<ResetPlayerPositionComponent>(), "resetPosition", resetPoint, "pageHouse", house);
            bear.gameObject.AddComponent<UnityArmatureComponent>();
            Kit.AddCollider(bear, isTrigger: true);
        });
        var player = Kit.Add<Collider>("Player", 9).transform;
        player.tag = "Player";
        var armature = bear.GetComponent<UnityArmatureComponent>();
        var events = EventManager.Instance;
        events.TriggerIfNotTriggered(0); // the bubble's triggerID
        Kit.Run(1.1f);
        float walkedX = bear.transform.position.x;
        // After 1.1 s the bear has started along its single path point at positive x, flipped to
        // face it, and raised event 100001.
        Assert.True(events.IsTriggered(100001) && armature.armature.flipX && walkedX > 0);
        // With the player standing on the bear's trigger, the bear must halt where it was, unflip,
        // switch to "idle" and leave the cat at the origin.
        player.position = bear.transform.position;
        Kit.Run(1);
        Assert.Equal((walkedX, false, "idle", Vector3.zero),
            (bear.transform.position.x, armature.armature.flipX, armature.animation.lastAnimationName, catPoint.position));
        // A tap while the player is beside it refuses: it raises event 100003, plays "refuse" and
        // moves the cat to the reset point.
        bear.Tap(0, 0, 0);
        Assert.True(events.IsTriggered(100003) && armature.animation.lastAnimationName == "refuse"
            && catPoint.position == resetPoint.position);
        player.position = resetPoint.position;
        Kit.Run(0.1f);
        // After the player has moved to the reset point, a second tap must not play another refuse
        // clip, so the list still holds just one.
        bear.Tap(0, 0, 0);
        Assert.Equal(new[] { "refuse" }, Kit.Played(bear));
        // Opening the house page changes the outcome: a cat placed on the bear is sent straight
        // back to the reset point within 0.02 s.
        Kit.Set(house, "pageState", ObjectStateList.PageState.PAGE_OPEN);
        catPoint.position = player.position = bear.transform.position;
        Kit.Run(0.02f);
        Assert.Equal(resetPoint.position, catPoint.position);
    }

    [Fact]
    public void HandleStepsElevatorCarryingCat()
    {
        ElevatorController elevator = null;
        LiftingHandleController handle = null;
        Kit.Load(() =>
        {
            elevator = Kit.AddWithAudio<ElevatorController>("Elevator", "movingAudioClips", new[] { Kit.Clip("move") },
                "stopAudioClip", Kit.Clip("stop"), "startPoint", Kit.Point(), "endPoint", Kit.Point(0, 4), "liftOnceTime", 0.1f);
            elevator.elevator = elevator.transform;
            Kit.AddCollider(elevator, isTrigger: true);
            handle = Kit.AddWithAudio<LiftingHandleController>("Handle", "liftTimes", 2, "rotatePoint", Kit.Point(),
                "rotationOnce", Vector3.forward * 30, "rotateOnceTime", 0.1f, "elevator", elevator);
        });
        var cat = Kit.Add<CatControler>("Cat");
        Kit.AddCollider(cat).tag = "Player";
        cat.gameObject.AddComponent<AIPath>();
        cat.gameObject.AddComponent<AIDestinationSetter>();
        cat.gameObject.AddComponent<SimpleSmoothModifier>();
        // One short frame lets the components start before the first swipe.
        Kit.Run(0.02f);
        // A step lifts the cat by 2.
        foreach (var (velocityY, angle) in new[] { (-1, 30), (-1, 60), (-1, 60), (1, 30), (1, 0), (1, 0) })
        {
            Kit.Swipe(handle, 0, velocityY);
            Kit.Run(0.3f);
            // Adding 0.5 before the cast rounds an angle such as 29.9996 up to 30 rather than
            // truncating it to 29.
            Assert.Equal(angle, (int)(handle.rotatePoint.eulerAngles.z + 0.5f));
            // Each 30° step moves the cat by 2. For example, 60 / 15 gives 4, the elevator's end
            // height, and the third downward swipe stays at 60 because liftTimes is 2.
            Assert.Equal(angle / 15f, cat.transform.position.y, 2);
            bool down = angle == 0;
            // Only back at angle 0 is the cat re-enabled, unparented and the stop clip heard;
            // while raised, all three are false.
            Assert.Equal((down, down, down), (cat.enabled, Kit.Played(elevator).Contains("stop"), cat.transform.parent == null));
        }
    }

    [Fact]
    public void CurtainsOpenEachSideOnce()
    {
        CurtainController controller = null;
        Transform[] curtains = null;
        Kit.Load(() =>
        {
            curtains = Enumerable.Range(0, 6).Select(i => Kit.Point()).ToArray();
            controller = Kit.AddWithAudio<CurtainController>("Curtains", "curtainLeftAudioClip", Kit.Clip("left"),
                "curtainRightAudioClip", Kit.Clip("right"), "curtains", curtains,
                "positions", Enumerable.Repeat(Vector3.right, 6).ToArray(), "rotations", new Vector3[6], "lastingTime", 0.5f);
            Kit.AddCollider(controller);
        });
        var collider = controller.GetComponent<Collider>();
        // A vertical swipe is ignored, so no clip plays.
        Kit.Swipe(controller, 0, 5);
        Assert.Empty(Kit.Played(controller));
        Kit.Swipe(controller, -5, 0);
        Kit.Run(1);
        // A second leftward swipe after the left side has opened adds nothing: curtain 2 has
        // reached x 1, curtain 3 is still at 0 and the collider stays on.
        Kit.Swipe(controller, -5, 0);
        Assert.True(collider.enabled && curtains[2].localPosition.x > 0.9f && curtains[3].localPosition.x == 0);
        // The rightward swipe opens the other side, which disables the collider and gives exactly
        // one clip per side.
        Kit.Swipe(controller, 5, 0);
        Kit.Run(1);
        Assert.Equal(new[] { "left", "right" }, Kit.Played(controller));
        Assert.True(!collider.enabled && curtains[5].localPosition.x > 0.9f);
    }

    [Fact]
    public void SquirrelAmazedThenGuidesByDay()
    {
        SquirrelController squirrel = null;
        Kit.Load(() =>
        {
            Kit.Add<ObjectStateList>("State").dayNightState = ObjectStateList.DayNightState.Night;
            squirrel = Kit.AddWithAudio<SquirrelController>("Squirrel", "guidingAudioClip", Kit.Clip("guide"),
                "windowOpenAudioClip", Kit.Clip("open"));
            squirrel.armature = squirrel.gameObject.AddComponent<UnityArmatureComponent>();
        });
        var armature = squirrel.armature;
        Kit.Run(0.02f);
        Kit.Swipe(squirrel, -5, 0); // ignored at night
        Kit.State.dayNightState = ObjectStateList.DayNightState.Day;
        // Toggling enabled re-runs the enable logic, so the squirrel picks up the day state set
        // just before.
        squirrel.enabled = false;
        squirrel.enabled = true;
        foreach (var (velocityX, animation) in new[] { (5, null), (-5, "amazed"), (-5, "Guiding") })
        {
            // A rightward swipe starts no animation; the first leftward one plays "amazed" and the
            // next "Guiding".
            Kit.Swipe(squirrel, velocityX, 0);
            Assert.Equal(animation, armature.animation.lastAnimationName);
        }
        // The armature's frame events, not the swipes, are what play the window and guiding clips.
        armature.FrameEvent("Window_Open");
        armature.FrameEvent("Squirrel_Guiding");
        Assert.Equal(new[] { "open", "guide" }, Kit.Played(squirrel));
    }

    [Fact]
    public void TelescopeMovesTargetToLimit()
    {
        Kit.Load(() => { });
        var target = Kit.Point();
        var left = Kit.Set(Kit.Add<TelescopeLeftController>("Left"), "target", target, "rightMax", Kit.Point(1), "moveSpeed", 0.4f);
        var right = Kit.Set(Kit.Add<TelescopeRightController>("Right"), "target", target, "leftMax", Kit.Point(-1), "moveSpeed", 0.4f);
        // The target passes the limit by one step.
        for (int i = 0; i < 9; i++)
            left.LongPressExecuting(0, 0, 0, null);
        // Each press moves the target 0.4: 0.4, 0.8, then 1.2, which is past the limit at 1, and
        // the remaining presses leave it there.
        Assert.Equal(1.2f, target.position.x, 3);
        for (int i = 0; i < 9; i++)
            right.LongPressExecuting(0, 0, 0, null);
        // Starting from 1.2, the presses move it to 0.8, 0.4, 0, -0.4, -0.8 and -1.2, where it
        // passes -1 and stops.
        Assert.Equal(-1.2f, target.position.x, 3);
    }

    [Fact]
    public void ShieldCardLiftsAndLaysBack()
    {
        Kit.Load(() => { });
        var pivot = Kit.Point();
        var card = Kit.Set(Kit.Add<ShieldcardController>("Card"), "rotatePoint", pivot, "rotation", Vector3.forward * -50,
            "upliftTime", 0.5f, "layTime", 0.5f);
        // A swipe with negative y leaves the pivot untouched.
        Kit.Swipe(card, 0, -5);
        Kit.Run(0.5f);
        Assert.Equal(Quaternion.identity, pivot.rotation);
        Kit.Swipe(card, 0, 5);
        Kit.Run(0.5f);
        // A -50° lift reads back as 310 in Unity's 0–360 Euler range.
        Assert.Equal(310, pivot.eulerAngles.z, 2);
        // It lays back through the 50 degrees it rose, not round the other way.
        Kit.Run(0.3f);
        Assert.InRange(pivot.eulerAngles.z, 320, 340);
        Kit.Run(0.3f);
        // At 0.8 s, which is more than the 0.5 s lay time, the card has fully returned to its rest
        // rotation.
        Assert.Equal(Quaternion.identity, pivot.rotation);
    }

    [Fact]
    public void ThornsFlipDownAndGo()
    {
        Thorns thorns = null;
        Collider collider = null;
        Kit.Load(() =>
        {
            Kit.Add<AstarPath>("AstarPath");
            thorns = Kit.AddWithAudio<Thorns>("Thorns", "thornsFlipAudioClips", new[] { Kit.Clip("flip") });
            thorns.gameObject.AddComponent<FlipHandler>();
            collider = Kit.AddCollider(Kit.Go("Thorn", parent: thorns).transform);
        });
        // An upward swipe is ignored, so no flip clip plays.
        Kit.Swipe(thorns, 0, 5);
        Kit.Run(0.1f);
        Assert.Empty(Kit.Played(thorns));
        Kit.Swipe(thorns, 0, -5);
        // The repeated downward swipe must not play the flip clip a second time.
        Kit.Swipe(thorns, 0, -5);
        Assert.Equal(new[] { "flip" }, Kit.Played(thorns));
        Kit.Run(1);
        // Unity's bool conversion on a destroyed object is false, so this asserts that the thorns
        // are gone and their child collider is off.
        Assert.False(thorns || collider.enabled);
    }
}
