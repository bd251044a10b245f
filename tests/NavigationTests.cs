/*
 * Drives the game's scripts through xUnit scenes built with Kit and Engine. Each test builds its
 * scene inside a Kit.Load callback and keeps references to what it made. It then advances time
 * with Kit.Run, feeds input through Engine.SetPointer, Kit.Swipe or direct gesture calls, and
 * asserts. The helpers build the recurring pieces: a touchable recorder with camera and gesture
 * scripts, a cat that follows a target point, and pages and doors with their audio clips. The
 * static cat fields are rewritten by each AddCat, so a test reads them only after its own scene
 * has loaded.
 */
using System.Collections.Generic;
using System.Linq;
using DigitalRubyShared;
using Pathfinding;
using UnityEngine;
using Xunit;

public class NavigationTests
{
    /// <summary>
    /// Set by AddCat: cat is the cat's transform and catPoint is the target its AIDestinationSetter
    /// follows. The walk and door tests read catPoint to see where a gesture sent the cat.
    /// </summary>
    static Transform catPoint, cat;

    /// <summary>
    /// Notes each gesture GestureManager hands it.
    /// </summary>
    class RecordingObject : InteractiveObject
    {
        /// <summary>
        /// Gesture names in arrival order; the gesture test joins them with spaces and matches the
        /// result against one regular expression.
        /// </summary>
        public List<string> gestures = new List<string>();
        public Vector3 tapPoint;

        public override void Tap(float tapPosX, float tapPosY, float tapPosZ)
        {
            gestures.Add("Tap");
            tapPoint = new Vector3(tapPosX, tapPosY, tapPosZ);
        }

        public override void DoubleTap(float tapPosX, float tapPosY, float tapPosZ)
        {
            gestures.Add("DoubleTap");
        }

        public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY)
        {
            gestures.Add("Swipe");
        }

        /// <summary>
        /// The returned tag is what the tests pass back as pressTag to LongPressExecuting, so a
        /// long hold shows up as LongPress followed by pressTag entries.
        /// </summary>
        public override string LongPressBegan(float startX, float startY, float startZ)
        {
            gestures.Add("LongPress");
            return "pressTag";
        }

        public override void LongPressExecuting(float pressX, float pressY, float pressZ, string pressTag)
        {
            gestures.Add(pressTag);
        }
    }

    static RecordingObject AddTouchableScene()
    {
        // The touch tests expect a finger at screen point (600, 600) to land on the recorder
        // placed at (1, 1, 0), seen from this camera at z -10.
        Kit.Add<Camera>("Camera", 0, 0, -10).tag = "MainCamera";
        Kit.Add<FingersScript>("Fingers");
        Kit.Add<GestureManager>("GestureManager");
        var recorder = Kit.Add<RecordingObject>("Recorder", 1, 1, 0);
        Kit.AddCollider(recorder, 1);
        return recorder;
    }

    /// <summary>
    /// Puts the finger down at (screenX, 600), holds it, lifts it moveX further right and waits.
    /// </summary>
    static void Touch(float screenX, float holdSeconds, float moveX = 0, float afterSeconds = 0.4f)
    {
        // Time runs between press and release so the gesture scripts see a held finger.
        Engine.SetPointer(new Vector3(screenX, 600, 0), true);
        Kit.Run(holdSeconds);
        // With moveX 300 the finger lifts 300 pixels right of where it went down, which the
        // gesture test expects to read as a swipe rather than a tap.
        Engine.SetPointer(new Vector3(screenX + moveX, 600, 0), false);
        // afterSeconds defaults to 0.4 so the next Touch counts as a new gesture; the gesture
        // test's shorter 0.1 wait instead lets two touches pair into a double tap.
        Kit.Run(afterSeconds);
    }

    static void AddCat()
    {
        var catControler = Kit.Add<CatControler>("Cat");
        // The page-flip test checks this body's isKinematic to see that the cat is frozen during a
        // flip.
        catControler.gameObject.AddComponent<Rigidbody>();
        catControler.gameObject.AddComponent<AIPath>();
        Kit.AddCollider(catControler);
        catControler.gameObject.layer = LayerMask.NameToLayer("Player");
        cat = catControler.transform;
        // catPoint is a bare world object. Gestures on walkable surfaces, open pages or doors move
        // it, and AIPath then walks the cat toward it.
        catPoint = Kit.World();
        catControler.gameObject.AddComponent<AIDestinationSetter>().target = catPoint;
    }

    static PageBehavior AddPage(string name, bool shownAtStart, params object[] fields)
    {
        // One empty array serves as both flipDownDoors and flipUpDoors, so by default no door is
        // listed for either flip.
        var noDoors = new DoorBehavior[0];
        var page = Kit.AddWithAudio<PageBehavior>(name, "pageFloor", Kit.Go("Floor").transform, "pageWall", Kit.Go("Wall").transform,
            "defaultActiveState", shownAtStart, "pageObject", new GameObject[0], "flipDownDoors", noDoors, "flipUpDoors", noDoors,
            "flipAudioClips", new[] { Kit.Clip("flip") });
        // Kit.Set runs after the defaults are given. The tests pass fields such as pageState,
        // previousPage, pageObject or flipDownDoors through it to replace those defaults.
        return Kit.Set(page, fields);
    }

    static DoorBehavior AddDoor(float x, bool interactable)
    {
        // The holder rests at 90 degrees, apart from its door, and opens to -60.
        var holder = Kit.Go("DoorHolder").transform;
        holder.eulerAngles = Vector3.forward * 90;
        var door = Kit.AddWithAudio<DoorBehavior>("Door", "checkRadius", 1f, "hasDoor", true, "doorHolder", holder, "openAngle", Vector3.forward * -60,
            "openAudioClip", new[] { Kit.Clip("open") }, "lockDownAudioClip", new[] { Kit.Clip("lock") }, "interactable", interactable);
        door.transform.position = new Vector3(x, 0, 0);
        // detectionPos is the door's own transform, which was moved to x just above. The door test
        // expects a tap to send catPoint to exactly that position.
        return Kit.Set(door, "detectionPos", door.transform);
    }

    /// <summary>
    /// 1 for each active object and 0 for each inactive one, in order.
    /// </summary>
    static string ActivePattern(GameObject[] hintObjects)
    {
        // For five hints where only the second is active, this gives "01000".
        return string.Concat(hintObjects.Select(hint => hint.activeSelf ? 1 : 0));
    }

    /// <summary>
    /// The guide starts with hint 0 shown. The test expects three events, counters and later events
    /// to walk it through hints 1 to 4 and finally load Level2.
    /// </summary>
    [Fact]
    public void GuideShowsAndHidesHintsInOrderAndLoadsLevel2()
    {
        var hintObjects = new GameObject[5];
        var counters = new CounterDownTrigger[6];
        // One time per counter in seconds, set as maxTime on the counter with the same index.
        var counterSeconds = new[] { 0, 1, 2, 1, 9, 0 };
        Engine.AddScene("Level2", () => Kit.Go("Level2Object"));
        Kit.Load(() =>
        {
            for (int i = 0; i < hintObjects.Length; i++)
                hintObjects[i] = Kit.Go("Hint");
            for (int i = 0; i < counters.Length; i++)
            {
                counters[i] = Kit.Add<CounterDownTrigger>("Counter");
                counters[i].maxTime = counterSeconds[i];
            }
            Kit.Set(Kit.Add<GuideController>("Guide"), "trigger", new ExtendedInteractiveObject[0], "customTrigger", counters,
                "guide", hintObjects);
        });
        var events = EventManager.Instance;
        Assert.Equal("10000", ActivePattern(hintObjects));
        // These three events are expected to swap hint 0 for hint 1 at once, with no time run.
        foreach (int id in new[] { 10001, 10002, 10003 })
            events.TriggerIfNotTriggered(id);
        Assert.Equal("01000", ActivePattern(hintObjects));
        // After one short step hint 2 replaces hint 1. About 1.1 seconds later every hint is
        // hidden, and one more second brings up hint 3.
        Kit.Run(0.02f);
        Assert.Equal("00100", ActivePattern(hintObjects));
        Kit.Run(1.1f);
        Assert.Equal("00000", ActivePattern(hintObjects));
        Kit.Run(1);
        Assert.Equal("00010", ActivePattern(hintObjects));
        Kit.Run(1.1f);
        // Event 100001 is expected to bring up the last hint once hint 3 is gone.
        events.TriggerIfNotTriggered(100001);
        Assert.Equal("00001", ActivePattern(hintObjects));
        // 10005 is raised before 10004, yet all hints end hidden. Level2Object is found only after
        // one more step, so the scene load is expected a frame later, not inside the event call.
        events.TriggerIfNotTriggered(10005);
        events.TriggerIfNotTriggered(10004);
        Assert.Equal("00000", ActivePattern(hintObjects));
        Assert.Null(GameObject.Find("Level2Object"));
        Kit.Run(0.02f);
        Assert.NotNull(GameObject.Find("Level2Object"));
    }

    /// <summary>
    /// Each Touch is meant to give a known gesture: a lone tap, then two taps 0.1 seconds apart
    /// read as Tap, Tap, DoubleTap. A 300 pixel drag is read as Swipe, and a 0.6 second hold as
    /// LongPress with at least two pressTag calls while held.
    /// </summary>
    [Fact]
    public void GesturesReachTheObjectUnderTheFinger()
    {
        RecordingObject recorder = null;
        Kit.Load(() => recorder = AddTouchableScene());
        Touch(600, 0.02f);
        // The recorder's centre is at (1, 1, 0); the expected point at z -1 lies toward the camera
        // at z -10. == is the stub's near-equality, not an exact match.
        Assert.True(recorder.tapPoint == new Vector3(1, 1, -1));
        Touch(600, 0.02f, 0, 0.1f);
        Touch(600, 0.02f);
        Touch(600, 0.1f, 300);
        Touch(600, 0.6f);
        Assert.Matches("^Tap Tap Tap DoubleTap Swipe LongPress( pressTag){2,}$", string.Join(" ", recorder.gestures));
    }

    [Fact]
    public void NoGestureWhileFingersDisabledOrMagnifyLocked()
    {
        RecordingObject recorder = null;
        Kit.Load(() => recorder = AddTouchableScene());
        Kit.Run(0.02f);
        FingersScript.Instance.enabled = false;
        Touch(600, 0.02f);
        FingersScript.Instance.enabled = true;
        // Between Lock and Release, neither a quick tap nor a 0.6 second hold may reach the
        // recorder.
        MagnifySystem.Instance.Lock();
        Touch(600, 0.02f);
        Touch(600, 0.6f);
        MagnifySystem.Instance.Release();
        Touch(600, 0.02f);
        // Only the last touch counts, made after Fingers is enabled again and the magnifier lock
        // is released.
        Assert.Equal(new[] { "Tap" }, recorder.gestures);
    }

    [Fact]
    public void WalkableAndOpenPageMoveTheCatsPoint()
    {
        WalkableBehavior walkable = null;
        PageBehavior openPage = null, closedPage = null;
        Kit.Load(() =>
        {
            AddCat();
            walkable = Kit.Add<WalkableBehavior>("Walkable");
            openPage = AddPage("OpenPage", true, "pageState", ObjectStateList.PageState.PAGE_OPEN);
            closedPage = AddPage("ClosedPage", true);
        });
        // Uses the stub's near-equality, so tiny float error in the point's position is tolerated.
        void AssertCatPointAt(float x) => Assert.True(catPoint.position == new Vector3(x, 0, 0));
        Kit.Run(0.02f);
        walkable.Tap(1, 0, 0);
        AssertCatPointAt(1);
        walkable.DoubleTap(2, 0, 0);
        AssertCatPointAt(2);
        // The long press moves the point only when LongPressExecuting gets the tag LongPressBegan
        // returned. The OtherTag call and both calls on the page not set to PAGE_OPEN must leave
        // the point at 3.
        walkable.LongPressExecuting(3, 0, 0, walkable.LongPressBegan(0, 0, 0));
        walkable.LongPressExecuting(9, 0, 0, "OtherTag");
        closedPage.Tap(9, 0, 0);
        closedPage.LongPressExecuting(9, 0, 0, "Walkable");
        AssertCatPointAt(3);
        openPage.Tap(4, 0, 0);
        AssertCatPointAt(4);
        openPage.DoubleTap(5, 0, 0);
        AssertCatPointAt(5);
        openPage.LongPressExecuting(6, 0, 0, openPage.LongPressBegan(0, 0, 0));
        // 1.4 seconds is the time the test allows AIPath to walk the cat to the last point, x 6.
        Kit.Run(1.4f);
        Assert.True(cat.position == new Vector3(6, 0, 0));
    }

    /// <summary>
    /// A down swipe (0, -1) is expected to show nextPage at once, mark the flip in Kit.State and
    /// freeze the cat's body. It should then fire OnCompleteEvent once, after the flip ends.
    /// </summary>
    [Fact]
    public void PageFlipsDownShowingNextAndUpShowingPrevious()
    {
        PageBehavior page = null, previousPage = null, nextPage = null;
        PageFlipTrigger flipTrigger = null;
        GameObject pageObject = null;
        Kit.Load(() =>
        {
            AddCat();
            previousPage = AddPage("PreviousPage", false);
            nextPage = AddPage("NextPage", false);
            pageObject = Kit.Go("PageObject");
            page = AddPage("Page", true, "previousPage", previousPage, "nextPage", nextPage, "pageObject", new[] { pageObject });
            flipTrigger = Kit.Add<PageFlipTrigger>("FlipTrigger");
            flipTrigger.page = page;
            flipTrigger.triggerState = ObjectStateList.PageState.PAGE_OPEN;
        });
        int completions = 0;
        flipTrigger.OnCompleteEvent += () => completions++;
        var catBody = cat.GetComponent<Rigidbody>();
        Kit.Run(0.02f);
        Assert.False(nextPage.gameObject.activeSelf || previousPage.gameObject.activeSelf || completions > 0);
        Kit.Swipe(page, 0, -1);
        Assert.True(nextPage.gameObject.activeSelf && Kit.State.isFliping && catBody.isKinematic);
        Kit.Run(5);
        Assert.Equal(ObjectStateList.PageState.PAGE_OPEN, page.GetPageState());
        // eulerAngles lies in 0..360, so a page turned -90 degrees about x also reads 270 here.
        Assert.Equal(270f, page.transform.eulerAngles.x);
        Assert.Equal(1, completions);
        // After the flip the cat's body is no longer kinematic, the page's pageObject is hidden
        // and the flip clip has played once.
        Assert.False(Kit.State.isFliping || catBody.isKinematic || pageObject.activeSelf);
        Assert.Equal(new[] { "flip" }, Kit.Played(page));
        // The up swipe shows previousPage and pageObject at once. After it the page is expected to
        // be PAGE_CLOSE, with nextPage and the trigger hidden.
        Kit.Swipe(page, 0, 1);
        Assert.True(previousPage.gameObject.activeSelf && pageObject.activeSelf);
        Kit.Run(5);
        Assert.Equal(ObjectStateList.PageState.PAGE_CLOSE, page.GetPageState());
        Assert.False(nextPage.gameObject.activeSelf || flipTrigger.gameObject.activeSelf);
    }

    [Fact]
    public void DoorOpensOnSwipeUpAndLetsTheCatIn()
    {
        DoorBehavior door = null;
        Kit.Load(() =>
        {
            AddCat();
            door = AddDoor(3, true);
        });
        Kit.Run(0.02f);
        Kit.Swipe(door, 0, 1);
        // 0.1 seconds after the swipe the door still refuses entrance. After a tap, which sends
        // catPoint to the door, and one more second, it is expected to accept.
        Kit.Run(0.1f);
        Assert.False(door.RequestEntrance());
        door.Tap(0, 0, 0);
        Assert.True(catPoint.position == door.transform.position);
        Kit.Run(1);
        Assert.True(door.RequestEntrance());
        // It turned about z alone, 60 degrees and more from its rest.
        var turned = GameObject.Find("DoorHolder").transform.eulerAngles;
        // The rest angle 90 minus the 60 degree turn gives 30, so z under 30 means more than 60
        // degrees. A turn past 0 would wrap to near 360 and fail.
        Assert.True(turned == new Vector3(0, 0, turned.z) && turned.z < 30);
        Assert.Equal(new[] { "open" }, Kit.Played(door));
    }

    /// <summary>
    /// The locked door plays its lock clip, and the door swiped down stays shut and silent;
    /// meanwhile a down swipe leaves the page PAGE_CLOSE. The page is expected to flip only after
    /// the usable door is swiped up and has turned far enough.
    /// </summary>
    [Fact]
    public void LockedOrWrongWayDoorKeepsItsPageShutUntilOneLetsTheCatIn()
    {
        DoorBehavior lockedDoor = null, door = null;
        PageBehavior page = null;
        Kit.Load(() =>
        {
            AddCat();
            lockedDoor = AddDoor(0, false);
            door = AddDoor(0, true);
            page = AddPage("Page", true, "flipDownDoors", new[] { lockedDoor, door });
        });
        Kit.Run(0.02f);
        Kit.Swipe(lockedDoor, 0, 1);
        Kit.Swipe(door, 0, -1);
        Kit.Run(0.1f);
        Kit.Swipe(page, 0, -1);
        Assert.Equal(ObjectStateList.PageState.PAGE_CLOSE, page.GetPageState());
        Assert.Equal(new[] { "lock" }, Kit.Played(lockedDoor));
        Assert.Empty(Kit.Played(door));
        Kit.Swipe(door, 0, 1);
        // Not open before it has turned 60 degrees.
        Kit.Run(0.04f);
        Assert.False(door.RequestEntrance());
        // 0.04 seconds in, the door still refuses; by 0.24 seconds it is open, and the page's down
        // swipe goes ahead to PAGE_FLIPDOWN.
        Kit.Run(0.2f);
        Kit.Swipe(page, 0, -1);
        Assert.Equal(ObjectStateList.PageState.PAGE_FLIPDOWN, page.GetPageState());
    }
}
