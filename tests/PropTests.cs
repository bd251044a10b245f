using System.Linq;
using DragonBones;
using Pathfinding;
using UnityEngine;
using Xunit;

public class PropTests
{
    static T Snd<T>(params object[] f) where T : Component, new()
    {
        var c = Kit.Add<T>(typeof(T).Name);
        c.gameObject.AddComponent<AudioSystem>();
        return Kit.Set(c, f);
    }

    static Collider Col(Component c, bool t = false)
    {
        var k = c.gameObject.AddComponent<Collider>();
        k.isTrigger = t;
        return k;
    }

    static Transform T(float x = 0, float y = 0) => Kit.Go("t", x, y).transform;

    static void Sw(InteractiveObject o, float x, float y) => o.Swipe(0, 0, 0, 0, x, y);

    [Fact]
    public void BearWalksIdlesRefusesAndResets()
    {
        Transform pt = null, rp = null;
        BearController b = null;
        PageBehavior pg = null;
        Kit.Load(() =>
        {
            pt = Kit.World();
            rp = T(9);
            Engine.AddResource("Bubble/0", Kit.Add<SpriteRenderer>("B").gameObject);
            pg = Kit.Set(Kit.Add<PageBehavior>("G"), "pageFloor", rp, "pageWall", rp, "defaultActiveState", true);
            b = Snd<BearController>("refuseAudioClip", Kit.Clip("r"));
            Kit.Set(b.gameObject.AddComponent<BubbleRepeatUsingTriggerComponent>(), "bubblePoint", b.gameObject);
        });
        b.paths = new[] { T(3) };
        Kit.Set(b.gameObject.AddComponent<ResetPlayerPositionComponent>(), "resetPosition", rp, "pageHouse", pg);
        Col(b, true);
        var a = b.gameObject.AddComponent<UnityArmatureComponent>();
        var p = T(9);
        Col(p).tag = "Player";
        var ev = EventManager.Instance;
        ev.TriggerIfNotTriggered(0);
        Kit.Run(1.1f);
        float x = b.transform.position.x;
        Assert.True(ev.IsTriggered(100001) && a.armature.flipX && x > 0);
        p.position = b.transform.position;
        Kit.Run(1);
        Assert.Equal((x, false, "idle", Vector3.zero), (b.transform.position.x, a.armature.flipX, a.animation.lastAnimationName, pt.position));
        b.Tap(0, 0, 0);
        Assert.True(ev.IsTriggered(100003) && a.animation.lastAnimationName == "refuse" && pt.position == rp.position);
        p.position = rp.position;
        Kit.Run(0.1f);
        b.Tap(0, 0, 0);
        Assert.Equal(new[] { "r" }, Kit.Played(b));
        Kit.Set(pg, "pageState", ObjectStateList.PageState.PAGE_OPEN);
        pt.position = p.position = b.transform.position;
        Kit.Run(0.02f);
        Assert.Equal(rp.position, pt.position);
    }

    [Fact]
    public void HandleStepsElevatorCarryingCat()
    {
        Kit.Load(() => { });
        var e = Snd<ElevatorController>("movingAudioClips", new[] { Kit.Clip("m") }, "stopAudioClip", Kit.Clip("s"), "startPoint", T(), "endPoint", T(0, 4), "liftOnceTime", 0.1f);
        e.elevator = e.transform;
        Col(e, true);
        var c = Kit.Add<CatControler>("Cat");
        Col(c).tag = "Player";
        var g = c.gameObject;
        g.AddComponent<AIPath>();
        g.AddComponent<AIDestinationSetter>();
        g.AddComponent<SimpleSmoothModifier>();
        var h = Snd<LiftingHandleController>("liftTimes", 2, "rotatePoint", T(), "rotationOnce", Vector3.forward * 30, "rotateOnceTime", 0.1f, "elevator", e);
        Kit.Run(0.02f);
        foreach (var (v, z) in new[] { (-1, 30), (-1, 60), (-1, 60), (1, 30), (1, 0), (1, 0) })
        {
            Sw(h, 0, v);
            Kit.Run(0.3f);
            Assert.Equal(z, (int)(h.rotatePoint.eulerAngles.z + 0.5f));
            Assert.Equal(z / 15f, c.transform.position.y, 2);
            Assert.Equal((z == 0, z == 0, z == 0), (c.enabled, Kit.Played(e).Contains("s"), c.transform.parent == null));
        }
    }

    [Fact]
    public void CurtainsOpenEachSideOnce()
    {
        CurtainController c = null;
        Kit.Load(() =>
        {
            c = Snd<CurtainController>("curtainLeftAudioClip", Kit.Clip("L"), "curtainRightAudioClip", Kit.Clip("R"));
            Col(c);
        });
        var t = Enumerable.Range(0, 6).Select(i => T()).ToArray();
        Kit.Set(c, "curtains", t, "positions", Enumerable.Repeat(Vector3.right, 6).ToArray(), "rotations", new Vector3[6], "lastingTime", 0.5f);
        var k = c.GetComponent<Collider>();
        Sw(c, 0, 5);
        Assert.Empty(Kit.Played(c));
        Sw(c, -5, 0);
        Kit.Run(1);
        Sw(c, -5, 0);
        Assert.True(k.enabled && t[2].localPosition.x > 0.9f && t[3].localPosition.x == 0);
        Sw(c, 5, 0);
        Kit.Run(1);
        Assert.Equal(new[] { "L", "R" }, Kit.Played(c));
        Assert.True(!k.enabled && t[5].localPosition.x > 0.9f);
    }

    [Fact]
    public void SquirrelAmazedThenGuidesByDay()
    {
        Kit.Load(() => Kit.Add<ObjectStateList>("O").dayNightState = ObjectStateList.DayNightState.Night);
        var s = Snd<SquirrelController>("guidingAudioClip", Kit.Clip("g"), "windowOpenAudioClip", Kit.Clip("o"));
        var a = s.armature = s.gameObject.AddComponent<UnityArmatureComponent>();
        Kit.Run(0.02f);
        Sw(s, -5, 0);
        Kit.State.dayNightState = ObjectStateList.DayNightState.Day;
        s.enabled = false;
        s.enabled = true;
        Sw(s, 5, 0);
        Assert.Null(a.animation.lastAnimationName);
        Sw(s, -5, 0);
        Assert.Equal("amazed", a.animation.lastAnimationName);
        Sw(s, -5, 0);
        Assert.Equal("Guiding", a.animation.lastAnimationName);
        a.FrameEvent("Window_Open");
        a.FrameEvent("Squirrel_Guiding");
        Assert.Equal(new[] { "o", "g" }, Kit.Played(s));
    }

    [Fact]
    public void TelescopeMovesTargetToLimit()
    {
        Kit.Load(() => { });
        var t = T();
        var l = Kit.Set(Kit.Add<TelescopeLeftController>("L"), "target", t, "rightMax", T(1), "moveSpeed", 0.4f);
        var r = Kit.Set(Kit.Add<TelescopeRightController>("R"), "target", t, "leftMax", T(-1), "moveSpeed", 0.4f);
        for (int i = 0; i < 9; i++)
            l.LongPressExecuting(0, 0, 0, null);
        Assert.Equal(1.2f, t.position.x, 3);
        for (int i = 0; i < 9; i++)
            r.LongPressExecuting(0, 0, 0, null);
        Assert.Equal(-1.2f, t.position.x, 3);
    }

    [Fact]
    public void ShieldCardLiftsAndLaysBack()
    {
        Kit.Load(() => { });
        var r = T();
        var s = Kit.Set(Kit.Add<ShieldcardController>("S"), "rotatePoint", r, "rotation", Vector3.forward * 60, "upliftTime", 0.5f, "layTime", 0.5f);
        Sw(s, 0, -5);
        Kit.Run(0.5f);
        Assert.Equal(Quaternion.identity, r.rotation);
        Sw(s, 0, 5);
        Kit.Run(0.5f);
        Assert.Equal(60, r.eulerAngles.z, 2);
        Kit.Run(0.6f);
        Assert.Equal(Quaternion.identity, r.rotation);
    }

    [Fact]
    public void ThornsFlipDownAndGo()
    {
        Kit.Load(() => Kit.Add<AstarPath>("A"));
        var t = Snd<Thorns>("thornsFlipAudioClips", new[] { Kit.Clip("f") });
        t.gameObject.AddComponent<FlipHandler>();
        var k = Col(Kit.Go("K", parent: t).transform);
        Sw(t, 0, 5);
        Kit.Run(0.1f);
        Assert.Empty(Kit.Played(t));
        Sw(t, 0, -5);
        Sw(t, 0, -5);
        Assert.Equal(new[] { "f" }, Kit.Played(t));
        Kit.Run(1);
        Assert.False(t || k.enabled);
    }
}
