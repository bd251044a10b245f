/*
 * Scene tests for props whose behaviour depends on shared game state in Kit.State, such as day or
 * night, owl state, jar and switch flags and bear state. Builder helpers set up the fire and owl
 * scenes and store the pieces in static fields that the tests then read. Reenable toggles a
 * GameObject so that its components re-read the state a test has just changed. Tests advance time
 * with Kit.Run and check animations, clips, EventManager triggers and which objects remain active
 * or alive.
 */
using System.Linq;
using DigitalRubyShared;
using DragonBones;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// These are shared between the builders and the tests, and each builder reassigns them before
    /// the test that uses them.
    /// </summary>
    static FireController fire;
    static FireSupporterController bellows;
    static GameObject bigFire;
    static OwlRayController owlRay;
    static UnityArmatureComponent owlArmature;
    static PageBehavior owlPage;
    static FingersScript fingers;
    static Transform catPoint, player, scanArea;

    /// <summary>
    /// Deactivating and then reactivating runs the components' disable and enable handlers, which
    /// is how a test makes them act on state it has just changed.
    /// </summary>
    static void Reenable(Component component)
    {
        component.gameObject.SetActive(false);
        component.gameObject.SetActive(true);
    }

    [Fact]
    public void DayNightSyncsFollowersOnEnable()
    {
        SquirrelController squirrel = null;
        UnityArmatureComponent bear = null;
        GameObject followers = null, nightLight = null, jar = null;
        Transform smallSmoke = null;
        Kit.Load(() =>
        {
            Kit.World();
            (nightLight, jar, smallSmoke, bear) = (Kit.Go("Light"), Kit.Go("Jar"), Kit.Point(), Kit.Add<UnityArmatureComponent>("Bear"));
            followers = Kit.AddWithAudio<BearSleepOrRunController>("Followers", "jar", jar, "bearSleepAudioClip", Kit.Clip("snore"),
                "bear", bear).gameObject;
            Kit.Set(followers.AddComponent<LightContol>(), "activeObjects", new[] { nightLight }, "deactiveObjects", new GameObject[0],
                "detectState", ObjectStateList.DayNightState.Night);
            Kit.Set(followers.AddComponent<SmokeController>(), "smallSmoke", smallSmoke, "bigSmoke", Kit.Point());
            squirrel = Kit.Set(followers.AddComponent<SquirrelController>(), "armature", Kit.Add<UnityArmatureComponent>("Squirrel"));
        });
        // The controller is added after Load and given one frame, so the followers show their day
        // setup first.
        var dayNight = Kit.Add<DayNightController>("DayNight");
        Kit.Run(0.02f);
        Assert.True(!nightLight.activeSelf && smallSmoke.gameObject.activeSelf && squirrel.GetInteractable()
            && !bear.gameObject.activeSelf && !jar.activeSelf);
        // By day the bear's sleep frame event plays no snore.
        bear.FrameEvent("Bear_Sleep");
        Assert.Empty(Kit.Played(followers.transform));
        // OnComplete flips the state to night, and reenabling the followers makes them apply it:
        // light and bear on, jar shown, squirrel no longer interactable.
        dayNight.OnComplete();
        Reenable(followers.transform);
        bear.FrameEvent("Bear_Sleep");
        Assert.True(nightLight.activeSelf && !squirrel.GetInteractable() && bear.gameObject.activeSelf && jar.activeSelf
            && bear.animation.isPlaying);
        Assert.Equal(new[] { "snore" }, Kit.Played(followers.transform));
        // A second completion switches back to day.
        dayNight.OnComplete();
        Assert.Equal(ObjectStateList.DayNightState.Day, Kit.State.dayNightState);
    }

    /// <summary>
    /// The fire takes two supports, and the bellows passes its completion on to the fire. The final
    /// frame lets both start.
    /// </summary>
    static void BuildFire()
    {
        Kit.Load(() =>
        {
            Kit.World();
            bigFire = Kit.Go("BigFire");
            bigFire.SetActive(false);
            fire = Kit.AddWithAudio<FireController>("Fire", "smallFire", Kit.Point(), "bigFire", bigFire.transform, "maxSupportTimes", 2,
                "bigFireAudioClip", Kit.Clip("big"));
            bellows = Kit.AddWithAudio<FireSupporterController>("Bellows", "onCompleteObjs", new ExtendedInteractiveObject[] { fire });
            bellows.gameObject.AddComponent<UnityArmatureComponent>();
        });
        Kit.Run(0.02f);
    }

    [Fact]
    public void BellowsGrowTheFireAtNight()
    {
        BuildFire();
        Kit.State.dayNightState = ObjectStateList.DayNightState.Night;
        // The fire is reenabled so that it sees the night state before the bellows is used.
        Reenable(fire);
        Kit.Swipe(bellows, 0, -1);
        Kit.Run(2.1f);
        Kit.Swipe(bellows, 0, 1);
        Kit.Run(1.1f);
        // After the first downward swipe and the upward one, the big fire is still hidden.
        Assert.False(bigFire.activeSelf);
        Kit.Swipe(bellows, 0, -1);
        Kit.Run(1.1f);
        // The next downward swipe brings in the big fire, hides the small one and plays its clip.
        // It also turns the world to day and sends the owl flying.
        Assert.True(bigFire.activeSelf && !fire.smallFire.gameObject.activeSelf && Kit.Played(fire).Contains("big"));
        Assert.Equal((ObjectStateList.DayNightState.Day, ObjectStateList.OwlState.FLY), (Kit.State.dayNightState, Kit.State.owlState));
    }

    [Fact]
    public void FireCountsOnlyAtNight()
    {
        BuildFire();
        // Two completions, as many as maxSupportTimes, are called without setting night, and they
        // leave the fire small and silent.
        fire.OnComplete();
        fire.OnComplete();
        Assert.False(bigFire.activeSelf);
        Assert.Empty(Kit.Played(fire));
    }

    /// <summary>
    /// The owl sweeps its ray from -40° to 40° with a small trigger 3 units down the ray. The
    /// player starts at x 20, out of reach, and a hiding spot sits at (-1, -2.8).
    /// </summary>
    static void BuildOwl()
    {
        Kit.Load(() =>
        {
            catPoint = Kit.World();
            fingers = Kit.Add<FingersScript>("Fingers");
            owlPage = Kit.Add<PageBehavior>("Page");
            owlPage.gameObject.SetActive(false);
            var owl = Kit.AddWithAudio<OwlController>("Owl", "armature", owlArmature = Kit.Add<UnityArmatureComponent>("Armature"),
                "flyAudioClip", Kit.Clip("fly"));
            owl.gameObject.AddComponent<Rigidbody>();
            var ray = Kit.Go("Ray", parent: owl).transform;
            // The searchlight's trigger hangs under the sweeping ray; the owl hears it through its Rigidbody.
            scanArea = Kit.AddCollider(Kit.Go("ScanArea", 0, -3, 0, ray).transform, 0.25f, true).transform;
            owlRay = Kit.Set(owl.gameObject.AddComponent<OwlRayController>(), "ray", ray, "rotateLeft", Vector3.forward * -40,
                "rotateCenter", Vector3.zero, "rotateRight", Vector3.forward * 40, "time", 1f, "idleTime", 1f, "hateTime", 1f,
                "flyingSpeed", 1f, "destoryPos", Kit.Point(0, 3), "alarmAudioClip", Kit.Clip("alarm"), "fingersScript", fingers,
                "coughAudioClips", new[] { Kit.Clip("cough") }, "owlController", owl, "detectPage", owlPage, "scanArea", scanArea.gameObject,
                "scanLight", Kit.Go("Light"), "alarmLight", Kit.Go("Alarm"), "resetPos", Kit.Point(9));
            player = Kit.AddCollider(Kit.Add<PlayerIsHideComponent>("Player", 20), 0.25f).transform;
            player.tag = "Player";
            Kit.AddCollider(Kit.Add<HidePlayerComponent>("HidingSpot", -1, -2.8f), 0.5f, true);
        });
    }

    /// <summary>
    /// The owl armature's last animation paired with its playback speed, compared as one tuple.
    /// </summary>
    static (string, float) OwlAnimation => (owlArmature.animation.lastAnimationName, owlArmature.animation.timeScale);

    /// <summary>
    /// The short run after the move lets trigger enter and exit callbacks fire before the next
    /// assertion.
    /// </summary>
    static void MovePlayerTo(float x, float y = 0)
    {
        player.position = new Vector3(x, y);
        Kit.Run(0.06f);
    }

    [Fact]
    public void OwlSweepsCoughsCatchesAndFliesOff()
    {
        BuildOwl();
        Kit.Run(0.5f);
        // From left (-40) to centre the short way, below the owl.
        Assert.InRange(owlRay.ray.eulerAngles.z, 335, 345);
        Kit.Run(1);
        // At 1.5 s the owl has entered the hate state, playing "owl_hate" at double speed.
        Assert.Equal((ObjectStateList.OwlState.HATE, ("owl_hate", 2f)), (Kit.State.owlState, OwlAnimation));
        Kit.Run(1);
        // After another second it idles, playing "owl_idle" at quarter speed.
        Assert.Equal((ObjectStateList.OwlState.IDLE, ("owl_idle", 0.25f)), (Kit.State.owlState, OwlAnimation));
        // Putting the player in the scan area coughs and raises the alarm; the Owl_Fly frame event
        // then disables gestures and sends the cat to the reset point.
        MovePlayerTo(scanArea.position.x, scanArea.position.y);
        owlArmature.FrameEvent("Owl_Fly");
        Assert.True(!fingers.enabled && catPoint.position == owlRay.resetPos.position);
        Assert.Equal(new[] { "cough", "alarm", "fly" }, Kit.Played(owlRay));
        Kit.Set(owlPage, "pageState", ObjectStateList.PageState.PAGE_OPEN);
        Kit.State.owlState = ObjectStateList.OwlState.FLY;
        // While the page is open, the flying owl stays at height 0.
        Kit.Run(0.5f);
        Assert.Equal(0, owlRay.transform.position.y);
        Kit.Set(owlPage, "pageState", ObjectStateList.PageState.PAGE_CLOSE);
        Kit.Run(1);
        // Once the page closes, it rises at a flying speed of 1, giving about 1 after 1 s.
        Assert.InRange(owlRay.transform.position.y, 0.9, 1.1);
        Kit.Run(2.5f);
        // After another 2.5 s, 3.5 s in all, it has passed its destroy height of 3 and has been
        // destroyed.
        Assert.False(owlRay);
    }

    [Fact]
    public void OwlIgnoresHiddenPlayerAndCatchesNoneWhenFlying()
    {
        BuildOwl();
        // Above the owl, where the sweep from -40 to 40 never passes, then hidden in its path.
        MovePlayerTo(0, 3);
        Kit.Run(2);
        // At (-1, -2.8) the player is inside the hiding spot's 0.5 radius, so the sweep raises no
        // alarm.
        MovePlayerTo(-1, -2.8f);
        Kit.Run(2);
        Assert.DoesNotContain("alarm", Kit.Played(owlRay));
        // At (1, -2.8) the player is 2 units from the hiding spot, exposed in the sweep, and is
        // caught within 1.5 s.
        MovePlayerTo(1, -2.8f);
        Kit.Run(1.5f);
        Assert.False(fingers.enabled);
        MovePlayerTo(20);
        Kit.State.owlState = ObjectStateList.OwlState.FLY;
        // Reenabling with the owl state set to FLY starts the flying animation at double speed.
        Reenable(owlRay);
        Assert.Equal(("owl_fly", 2f), OwlAnimation);
        MovePlayerTo(scanArea.position.x, scanArea.position.y);
        // Entering the scan area while flying adds no alarm, so the only alarm is the one from the
        // earlier catch.
        Assert.Single(Kit.Played(owlRay), "alarm");
    }

    [Fact]
    public void ClothMovesDownOnceWithMagnifyLocked()
    {
        OwlChangeClothController cloth = null;
        Kit.Load(() =>
        {
            cloth = Kit.AddWithAudio<OwlChangeClothController>("Cloth", "animTime", 0.5f, "afterAnimWaittingTime", 0.5f,
                "moveTransform", Kit.Point());
        });
        var magnify = MagnifySystem.Instance;
        Kit.Run(0.02f);
        // An upward swipe neither moves the cloth nor locks the magnifier.
        Kit.Swipe(cloth, 0, 1);
        Assert.False(magnify.IsLocked);
        Kit.Swipe(cloth, 0, -1);
        Kit.Run(0.6f);
        // The downward swipe moves the cloth to -1.5 and keeps the magnifier locked during the 0.5
        // s animation and the wait after it.
        Assert.True(cloth.moveTransform.position.y == -1.5f && magnify.IsLocked);
        Kit.Run(0.5f);
        Assert.False(magnify.IsLocked || magnify.gameObject.activeSelf);
        // A second downward swipe does not move the cloth further.
        Kit.Swipe(cloth, 0, -1);
        Kit.Run(0.6f);
        Assert.Equal(-1.5f, cloth.moveTransform.position.y);
    }

    [Fact]
    public void JugAndSwitchLetHoneyFlowAndBeesLeave()
    {
        HoneyJugController jug = null;
        SwitchController honeySwitch = null;
        BeeController bees = null;
        AudioSystem sceneAudio = null;
        HoneyController honey = null;
        GameObject honeyHolder = null;
        Kit.Load(() =>
        {
            Kit.World();
            jug = Kit.AddWithAudio<HoneyJugController>("Jug", "honey", Kit.Add<UnityArmatureComponent>("Pour"),
                "honeyArmatureHolder", Kit.Go("Holder"), "interactable", false);
            honeySwitch = Kit.AddWithAudio<SwitchController>("Switch", "rotatePoint", Kit.Point(), "rotationEnd", Vector3.forward * 90,
                "rotateTimes", 2, "rotateLastTime", 0.2f, "audio_switchInScene", sceneAudio = Kit.Add<AudioSystem>("SceneAudio"),
                "successClip", Kit.Clip("success"), "switchAudioClips", new[] { Kit.Clip("switch") });
            bees = Kit.AddWithAudio<BeeController>("Bees", "bee", Kit.Add<UnityArmatureComponent>("Bee"), "idleMoveTime", 1f,
                "idlePaths", new[] { Kit.Point(1) }, "leavePaths", new[] { Kit.Point(0, 5) }, "leaveMoveTime", 1f);
            honey = Kit.AddWithAudio<HoneyController>("Honey", "honey", Kit.Add<UnityArmatureComponent>("Flow"), "bees", bees,
                "honeyArmatureHolder", honeyHolder = Kit.Go("Holder"), "juicyAudioClip", Kit.Clip("juicy"),
                "noJuicyAudioClip", Kit.Clip("dry"));
        });
        Kit.Run(1.5f);
        // With a one-second idle move toward x 1, after 1.5 s the bees sit between the ends, near
        // 0.5.
        Assert.InRange(bees.transform.position.x, 0.3f, 0.7f);
        // The jug starts non-interactable, so this swipe does nothing.
        Kit.Swipe(jug, 1, 0);
        Kit.State.owlState = ObjectStateList.OwlState.FLY;
        // The flying owl state plus reenabling makes the jug respond; only a leftward swipe then
        // flips the jar.
        Reenable(jug);
        Kit.Swipe(jug, 0, 1);
        Assert.False(Kit.State.isFlip_Jar);
        Kit.Swipe(jug, -1, 0);
        Assert.True(Kit.State.isFlip_Jar);
        Reenable(honey);
        Kit.Swipe(honeySwitch, 1, 0);
        // The switch needs two rotations of 45°, since 90 / 2 = 45. Two swipes back to back count
        // once, so after 0.3 s it is at 45 and not yet used.
        Kit.Swipe(honeySwitch, 1, 0);
        Kit.Run(0.3f);
        Assert.False(Kit.State.isUsed_Switch || honeySwitch.rotatePoint.eulerAngles.z != 45);
        // The swipe after the wait completes the turn to 90, marks the switch used and plays the
        // success clip through the scene audio.
        Kit.Swipe(honeySwitch, 1, 0);
        Kit.Run(0.3f);
        Assert.True(Kit.State.isUsed_Switch && honeySwitch.rotatePoint.eulerAngles.z == 90);
        Assert.Equal(new[] { "success", "switch", "switch" }, Kit.Played(sceneAudio).Concat(Kit.Played(honeySwitch)));
        Assert.Empty(Kit.Played(honey));
        // Reenabling the honey with the jar flipped and the switch used sends the bear running.
        // The bees leave within their one-second leave time.
        Reenable(honey);
        Assert.Equal(ObjectStateList.BearState.RUN, Kit.State.bearState_Runaway);
        Kit.Run(1.1f);
        Assert.False(bees.gameObject.activeSelf);
        honey.PlayNoHoneyAnimation();
        // Two calls hide the holder but add only one "dry" clip after the "juicy" one.
        honey.PlayNoHoneyAnimation();
        Assert.False(honeyHolder.activeSelf);
        Assert.Equal(new[] { "juicy", "dry" }, Kit.Played(honey));
    }

    [Fact]
    public void BearRunsToGateWhichOpensOnUpwardSwipe()
    {
        BearRunaway bear = null;
        RoadBlocksControler roadBlocks = null;
        UnityArmatureComponent roadBlocksArmature = null;
        CityGateController cityGate = null;
        Kit.Load(() =>
        {
            Kit.World();
            fingers = Kit.Add<FingersScript>("Fingers");
            fingers.enabled = false;
            bear = Kit.Set(Kit.Add<BearRunaway>("BearAndBee"), "runawayPoint", Kit.Point(-5));
            bear.tag = "Character";
            bear.gameObject.AddComponent<Pathfinding.AIPath>();
            Kit.AddCollider(bear);
            Kit.AddCollider(Kit.Set(Kit.Add<MovingBear>("MovingBear"), "t_targetPos", Kit.Point(3), "bearRunaway", bear), 0.5f, true);
            roadBlocksArmature = Kit.Add<UnityArmatureComponent>("Blocks");
            roadBlocks = Kit.AddWithAudio<RoadBlocksControler>("RoadBlocks", "roadBlocksArmature", roadBlocksArmature);
            Kit.AddCollider(roadBlocks);
            cityGate = Kit.AddWithAudio<CityGateController>("Gate", "endPoint", Kit.Point(0, 2), "gate", Kit.Point(), "moveTime", 0.5f,
                "interactable", false);
        });
        var gateArea = Kit.Set(Kit.Add<GateAreaDetection>("GateArea", -5), "fingersScript", fingers, "roadBlocksControler", roadBlocks,
            "cityGateController", cityGate);
        Kit.AddCollider(gateArea, 1, true);
        Kit.Run(1);
        // The MovingBear trigger brings the bear to its target at x 3 within one second.
        Assert.Equal(3, bear.transform.position.x);
        // The gate is not yet interactable. Swiping up on the road blocks cannot lift them, so
        // they play "Unabletolift" and raise event 100002.
        Kit.Swipe(cityGate, 0, 1);
        Kit.Swipe(roadBlocks, 0, 1);
        Assert.True(roadBlocksArmature.animation.lastAnimationName == "Unabletolift" && EventManager.Instance.IsTriggered(100002));
        // Setting the runaway state makes the bear head to x -5, where the gate area sits.
        Kit.State.bearState_Runaway = ObjectStateList.BearState.RUN;
        Kit.Run(2);
        // Within 2 s, reaching the gate area re-enables gestures, removes the bear and the area,
        // and disables the road blocks.
        Assert.True(fingers.enabled && !bear && !gateArea && !roadBlocks.GetInteractable() && !roadBlocks.GetComponent<Collider>().enabled);
        Kit.Swipe(roadBlocks, 0, 1);
        // A downward swipe on the gate plays no clip. The road blocks stay on their damage
        // animation.
        Kit.Swipe(cityGate, 0, -1);
        Assert.Equal("damage", roadBlocksArmature.animation.lastAnimationName);
        Assert.Empty(Kit.Played(cityGate));
        Kit.Swipe(cityGate, 0, 1);
        // An upward swipe raises the gate to height 2, reached after 0.6 s, beyond its 0.5 s move
        // time.
        Kit.Run(0.6f);
        Assert.Equal(2, cityGate.gate.position.y);
    }
}
