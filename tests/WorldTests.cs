using System.Linq;
using DigitalRubyShared;
using DragonBones;
using UnityEngine;
using Xunit;
using static Kit;
using static ObjectStateList.DayNightState;
using static ObjectStateList.OwlState;
using static ObjectStateList.PageState;

public class WorldTests
{
    static OwlRayController owl;
    static UnityArmatureComponent arm;
    static PageBehavior page;
    static Transform cat, pl, s;
    static FingersScript fs;
    static FireController fc;
    static FireSupporterController fb;
    static GameObject h, g, jar;

    static T A<T>(string n, params object[] f) where T : Component => A<T>(Go(n), f);

    static T A<T>(GameObject g, params object[] f) where T : Component
    {
        if (!g.GetComponent<AudioSystem>()) g.AddComponent<AudioSystem>();
        return Set(g.AddComponent<T>(), f);
    }

    static Transform P(float x = 0, float y = 0) => Go("p", x, y).transform;

    static GameObject G(Component p = null) => Go("g", parent: p);

    static GameObject Off(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static AudioClip C(string n) => Clip(n);

    static (string, float) An => (arm.animation.lastAnimationName, arm.animation.timeScale);

    static Vector3 V(float z) => new Vector3(0, 0, z);

    static void Sw(InteractiveObject o, float vx, float vy) => o.Swipe(0, 0, 0, 0, vx, vy);

    static void Tr(Component c, float r = 0.5f, bool t = true)
    {
        var k = c.gameObject.AddComponent<Collider>();
        (k.radius, k.isTrigger) = (r, t);
    }

    static void At(float x)
    {
        pl.position = new Vector3(x, 0, 0);
        Run(0.06f);
    }

    static void Re(Component c)
    {
        c.gameObject.SetActive(false);
        c.gameObject.SetActive(true);
    }

    [Fact]
    public void DayNightSyncsFollowersOnEnable()
    {
        DayNightController d = null;
        UnityArmatureComponent b = null;
        Load(() =>
        {
            World();
            d = A<DayNightController>("D", "animTime", 1f);
            (g, h, jar, s, b) = (G(), G(), G(), P(), A<UnityArmatureComponent>("B"));
            A<LightContol>(h, "activeObjects", new[] { g }, "deactiveObjects", new[] { G() }, "detectState", Night);
            A<SmokeController>(h, "smallSmoke", s, "bigSmoke", P());
            A<SquirrelController>(h, "armature", b);
            A<BearSleepOrRunController>(h, "bear", b, "jar", jar, "bearSleepAudioClip", C("snore"));
        });
        Run(0.02f);
        var sq = h.GetComponent<SquirrelController>();
        Assert.True(!g.activeSelf && s.gameObject.activeSelf && sq.GetInteractable() && !b.gameObject.activeSelf && !jar.activeSelf);
        b.FrameEvent("Bear_Sleep");
        Assert.Empty(Played(h.transform));
        d.OnComplete();
        Re(h.transform);
        b.FrameEvent("Bear_Sleep");
        Assert.True(g.activeSelf && !sq.GetInteractable() && b.gameObject.activeSelf && jar.activeSelf && b.animation.isPlaying);
        Assert.Equal(new[] { "snore" }, Played(h.transform));
        d.OnComplete();
        Assert.Equal(Day, State.dayNightState);
    }

    static void Fire(ObjectStateList.DayNightState d)
    {
        Load(() =>
        {
            World();
            (h, g) = (Off(G()), Off(G()));
            fc = A<FireController>(G(h.transform), "smallFire", s = P(), "bigFire", g.transform, "maxSupportTimes", 2, "bigFireAudioClip", C("big"));
            fb = A<FireSupporterController>(G(h.transform), "onCompleteObjs", new ExtendedInteractiveObject[] { fc });
            A<UnityArmatureComponent>(fb.gameObject);
        });
        State.dayNightState = d;
        h.SetActive(true);
        Run(0.02f);
    }

    [Fact]
    public void BellowsGrowTheFireAtNight()
    {
        Fire(Night);
        Sw(fb, 0, -1);
        Run(2.1f);
        Sw(fb, 0, 1);
        Run(1.1f);
        Assert.False(g.activeSelf);
        Sw(fb, 0, -1);
        Run(1.1f);
        Assert.True(g.activeSelf && !s.gameObject.activeSelf && Played(fc).Contains("big"));
        Assert.Equal((Day, FLY), (State.dayNightState, State.owlState));
    }

    [Fact]
    public void FireCountsOnlyAtNight()
    {
        Fire(Day);
        fc.OnComplete();
        fc.OnComplete();
        Assert.False(g.activeSelf);
        Assert.Empty(Played(fc));
    }

    static void Owl()
    {
        Load(() =>
        {
            cat = World();
            fs = A<FingersScript>("F");
            page = Off(G()).AddComponent<PageBehavior>();
            var o = Go("Owl");
            Tr(o.transform);
            var oc = A<OwlController>(o, "armature", arm = A<UnityArmatureComponent>(o), "flyAudioClip", C("fly"));
            owl = A<OwlRayController>(o, "ray", P(), "rotateLeft", V(10), "rotateCenter", V(40), "rotateRight", V(70), "time", 1f, "idleTime", 1f, "hateTime", 1f, "flyingSpeed", 1f,
                "destoryPos", P(0, 3), "alarmAudioClip", C("alarm"), "coughAudioClips", new[] { C("cough") }, "fingersScript", fs, "owlController", oc, "detectPage", page, "scanArea", G(), "scanLight", G(), "alarmLight", G(), "resetPos", P(9));
            var p = Go("P", 20);
            p.tag = "Player";
            Tr(p.transform, t: false);
            pl = A<PlayerIsHideComponent>(p).transform;
            Tr(A<HidePlayerComponent>(Go("H", 3)), 2);
        });
    }

    [Fact]
    public void OwlSweepsCoughsCatchesAndFliesOff()
    {
        Owl();
        Run(1.5f);
        Assert.InRange(owl.ray.eulerAngles.z, 50, 60);
        Assert.Equal((HATE, ("owl_hate", 2f)), (State.owlState, An));
        Run(1f);
        Assert.Equal((IDLE, ("owl_idle", 0.25f)), (State.owlState, An));
        At(0);
        arm.FrameEvent("Owl_Fly");
        Assert.True(!fs.enabled && cat.position == owl.resetPos.position);
        Assert.Equal(new[] { "cough", "alarm", "fly" }, Played(owl));
        Set(page, "pageState", PAGE_OPEN);
        State.owlState = FLY;
        Run(0.5f);
        Assert.Equal(0, owl.transform.position.y);
        Set(page, "pageState", PAGE_CLOSE);
        Run(1f);
        Assert.InRange(owl.transform.position.y, 0.9, 1.1);
        Run(2.5f);
        Assert.False(owl);
    }

    [Fact]
    public void OwlIgnoresHiddenPlayerAndCatchesNoneWhenFlying()
    {
        Owl();
        At(3);
        At(0.75f);
        Assert.True(fs.enabled);
        At(-0.25f);
        Assert.False(fs.enabled);
        At(20);
        State.owlState = FLY;
        Re(owl);
        Assert.Equal(("owl_fly", 2f), An);
        At(0);
        Assert.Single(Played(owl), "alarm");
    }

    [Fact]
    public void ClothMovesDownOnceWithMagnifyLocked()
    {
        OwlChangeClothController c = null;
        MagnifySystem m = null;
        Load(() =>
        {
            m = A<MagnifySystem>("M");
            c = A<OwlChangeClothController>("C", "animTime", 0.5f, "afterAnimWaittingTime", 0.5f, "moveTransform", s = P());
        });
        Run(0.02f);
        Sw(c, 0, 1);
        Assert.False(m.IsLocked);
        Sw(c, 0, -1);
        Run(0.6f);
        Assert.True(s.position.y == -1.5f && m.IsLocked);
        Run(0.5f);
        Assert.False(m.IsLocked || m.gameObject.activeSelf);
        Sw(c, 0, -1);
        Run(0.6f);
        Assert.Equal(-1.5f, s.position.y);
    }

    [Fact]
    public void JugAndSwitchLetHoneyFlowAndBeesLeave()
    {
        HoneyJugController j = null;
        SwitchController w = null;
        BeeController b = null;
        AudioSystem sc = null;
        Load(() =>
        {
            World();
            A<MagnifySystem>("M");
            j = A<HoneyJugController>("J", "honey", A<UnityArmatureComponent>("a"), "honeyArmatureHolder", G(), "interactable", false);
            sc = A<AudioSystem>("S");
            w = A<SwitchController>("W", "rotatePoint", s = P(), "rotationEnd", V(90), "rotateTimes", 2, "rotateLastTime", 0.2f, "audio_switchInScene", sc, "switchAudioClips", new[] { C("w") }, "successClip", C("ok"));
            b = A<BeeController>("B", "bee", A<UnityArmatureComponent>("b"), "idlePaths", new[] { P(1) }, "idleMoveTime", 1f, "leavePaths", new[] { P(0, 5) }, "leaveMoveTime", 1f);
            h = Off(G());
            A<HoneyController>(h, "honey", A<UnityArmatureComponent>("c"), "honeyArmatureHolder", g = G(), "bees", b, "juicyAudioClip", C("j"), "noJuicyAudioClip", C("n"));
        });
        Run(1.5f);
        Assert.InRange(b.transform.position.x, 0.3f, 0.7f);
        Sw(j, 1, 0);
        State.owlState = FLY;
        Re(j);
        Sw(j, 0, 1);
        Assert.False(State.isFlip_Jar);
        Sw(j, -1, 0);
        Assert.True(State.isFlip_Jar);
        Re(h.transform);
        Sw(w, 1, 0);
        Sw(w, 1, 0);
        Run(0.3f);
        Assert.False(State.isUsed_Switch || s.eulerAngles.z != 45);
        Sw(w, 1, 0);
        Run(0.3f);
        Assert.True(State.isUsed_Switch && s.eulerAngles.z == 90);
        Assert.Equal(new[] { "ok", "w", "w" }, Played(sc).Concat(Played(w)));
        Assert.Empty(Played(h.transform));
        Re(h.transform);
        Assert.Equal(ObjectStateList.BearState.RUN, State.bearState_Runaway);
        Run(1.1f);
        Assert.False(b.gameObject.activeSelf);
        var hc = h.GetComponent<HoneyController>();
        hc.PlayNoHoneyAnimation();
        hc.PlayNoHoneyAnimation();
        Assert.False(g.activeSelf);
        Assert.Equal(new[] { "j", "n" }, Played(h.transform));
    }

    [Fact]
    public void BearRunsToGateWhichOpensOnUpwardSwipe()
    {
        BearRunaway br = null;
        RoadBlocksControler rb = null;
        CityGateController cg = null;
        Load(() =>
        {
            World();
            fs = A<FingersScript>("F");
            fs.enabled = false;
            var o = Go("BearAndBee");
            o.tag = "Character";
            Tr(o.transform, t: false);
            A<Pathfinding.AIPath>(o);
            br = A<BearRunaway>(o, "runawayPoint", P(-5));
            Tr(A<MovingBear>("MB", "t_targetPos", P(3), "bearRunaway", br));
            rb = A<RoadBlocksControler>("RB", "roadBlocksArmature", arm = A<UnityArmatureComponent>("a"));
            Tr(rb, t: false);
            cg = A<CityGateController>("CG", "endPoint", P(0, 2), "gate", s = P(), "moveTime", 0.5f, "interactable", false);
            Tr(A<GateAreaDetection>(h = Go("GA", -5), "fingersScript", fs, "roadBlocksControler", rb, "cityGateController", cg), 1);
        });
        Run(1f);
        Assert.Equal(3, br.transform.position.x);
        Sw(cg, 0, 1);
        Sw(rb, 0, 1);
        Assert.True(An.Item1 == "Unabletolift" && EventManager.Instance.IsTriggered(100002));
        State.bearState_Runaway = ObjectStateList.BearState.RUN;
        Run(2f);
        Assert.True(fs.enabled && !br && !h && !rb.GetInteractable() && !rb.GetComponent<Collider>().enabled);
        Sw(rb, 0, 1);
        Sw(cg, 0, -1);
        Assert.Equal("damage", An.Item1);
        Assert.Empty(Played(cg));
        Sw(cg, 0, 1);
        Run(0.6f);
        Assert.Equal(2, s.position.y);
    }
}
