using System.Linq;
using DigitalRubyShared;
using Pathfinding;
using UnityEngine;
using Xunit;
using PS = ObjectStateList.PageState;

public class NavigationTests
{
    static Transform pt, cat;

    class Rec : InteractiveObject
    {
        public string log = "";
        public Vector3 at;

        public override void Tap(float x, float y, float z)
        {
            log += "T";
            at = new Vector3(x, y, z);
        }

        public override void DoubleTap(float x, float y, float z) => log += "D";

        public override void Swipe(float sx, float sy, float ex, float ey, float vx, float vy) => log += "S";

        public override string LongPressBegan(float x, float y, float z)
        {
            log += "B";
            return "k";
        }

        public override void LongPressExecuting(float x, float y, float z, string tag) => log += tag;
    }

    static Rec Touchable()
    {
        Kit.Add<Camera>("cam", 0, 0, -10).tag = "MainCamera";
        Kit.Add<FingersScript>("f");
        Kit.Add<GestureManager>("g");
        var r = Kit.Add<Rec>("r", 1, 1, 0);
        r.gameObject.AddComponent<Collider>().radius = 1;
        return r;
    }

    static void Touch(float x, float hold, float dx = 0, float after = 0.4f)
    {
        Engine.SetPointer(new Vector3(x, 600, 0), true);
        Kit.Run(hold);
        Engine.SetPointer(new Vector3(x + dx, 600, 0), false);
        Kit.Run(after);
    }

    static void World()
    {
        var c = Kit.Add<CatControler>("Cat");
        c.gameObject.AddComponent<Rigidbody>();
        c.gameObject.AddComponent<AIPath>();
        c.gameObject.AddComponent<Collider>();
        c.gameObject.layer = LayerMask.NameToLayer("Player");
        cat = c.transform;
        pt = Kit.World();
        c.gameObject.AddComponent<AIDestinationSetter>().target = pt;
    }

    static PageBehavior Page(string n, bool shown, params object[] f)
    {
        var p = Kit.Add<PageBehavior>(n);
        p.gameObject.AddComponent<AudioSystem>();
        var none = new DoorBehavior[0];
        Kit.Set(p, "pageFloor", Kit.Go("fl").transform, "pageWall", Kit.Go("wl").transform, "defaultActiveState", shown,
            "pageObject", new GameObject[0], "flipDownDoors", none, "flipUpDoors", none, "flipAudioClips", new[] { Kit.Clip("flip") });
        return Kit.Set(p, f);
    }

    static DoorBehavior Door(float x, bool open)
    {
        var d = Kit.Add<DoorBehavior>("door", x);
        d.gameObject.AddComponent<AudioSystem>();
        return Kit.Set(d, "detectionPos", d.transform, "checkRadius", 1f, "hasDoor", true, "doorHolder", Kit.Go("h").transform,
            "openAudioClip", new[] { Kit.Clip("open") }, "lockDownAudioClip", new[] { Kit.Clip("lock") }, "interactable", open);
    }

    static string On(GameObject[] g) => string.Concat(g.Select(o => o.activeSelf ? 1 : 0));

    [Fact]
    public void GuideShowsAndHidesHintsInOrderAndLoadsLevel2()
    {
        var g = new GameObject[5];
        var c = new CounterDownTrigger[6];
        Engine.AddScene("Level2", () => Kit.Go("L2"));
        Kit.Load(() =>
        {
            for (int i = 0; i < 6; i++)
            {
                if (i < 5) g[i] = Kit.Go("g");
                c[i] = Kit.Add<CounterDownTrigger>("c");
                c[i].maxTime = new[] { 0, 1, 2, 1, 9, 0 }[i];
            }
            Kit.Set(Kit.Add<GuideController>("G"), "trigger", new ExtendedInteractiveObject[0], "customTrigger", c, "guide", g);
        });
        var m = EventManager.Instance;
        Assert.Equal("10000", On(g));
        foreach (int id in new[] { 10001, 10002, 10003 })
            m.TriggerIfNotTriggered(id);
        Assert.Equal("01000", On(g));
        Kit.Run(0.02f);
        Assert.Equal("00100", On(g));
        Kit.Run(1.1f);
        Assert.Equal("00000", On(g));
        Kit.Run(1);
        Assert.Equal("00010", On(g));
        Kit.Run(1.1f);
        m.TriggerIfNotTriggered(100001);
        Assert.Equal("00001", On(g));
        m.TriggerIfNotTriggered(10005);
        m.TriggerIfNotTriggered(10004);
        Assert.Equal("00000", On(g));
        Assert.Null(GameObject.Find("L2"));
        Kit.Run(0.02f);
        Assert.NotNull(GameObject.Find("L2"));
    }

    [Fact]
    public void GesturesReachTheObjectUnderTheFinger()
    {
        Rec r = null;
        Kit.Load(() => r = Touchable());
        Touch(600, 0.02f);
        Assert.True(r.at == new Vector3(1, 1, -1));
        Touch(600, 0.02f, 0, 0.1f);
        Touch(600, 0.02f);
        Touch(600, 0.1f, 300);
        Touch(600, 0.6f);
        Assert.Matches("^TTTDSBkk+$", r.log);
    }

    [Fact]
    public void NoGestureWhileFingersDisabledOrMagnifyLocked()
    {
        Rec r = null;
        Kit.Load(() => r = Touchable());
        Kit.Run(0.02f);
        FingersScript.Instance.enabled = false;
        Touch(600, 0.02f);
        FingersScript.Instance.enabled = true;
        MagnifySystem.Instance.Lock();
        Touch(600, 0.02f);
        Touch(600, 0.6f);
        MagnifySystem.Instance.Release();
        Touch(600, 0.02f);
        Assert.Equal("T", r.log);
    }

    [Fact]
    public void WalkableAndOpenPageMoveTheCatsPoint()
    {
        WalkableBehavior w = null;
        PageBehavior p = null, shut = null;
        Kit.Load(() =>
        {
            World();
            w = Kit.Add<WalkableBehavior>("w");
            p = Page("p", true, "pageState", PS.PAGE_OPEN);
            shut = Page("s", true);
        });
        void Is(float x) => Assert.True(pt.position == new Vector3(x, 0, 0));
        Kit.Run(0.02f);
        w.Tap(1, 0, 0);
        Is(1);
        w.DoubleTap(2, 0, 0);
        Is(2);
        w.LongPressExecuting(3, 0, 0, w.LongPressBegan(0, 0, 0));
        w.LongPressExecuting(9, 0, 0, "x");
        shut.Tap(9, 0, 0);
        shut.LongPressExecuting(9, 0, 0, "Walkable");
        Is(3);
        p.Tap(4, 0, 0);
        Is(4);
        p.DoubleTap(5, 0, 0);
        Is(5);
        p.LongPressExecuting(6, 0, 0, p.LongPressBegan(0, 0, 0));
        Kit.Run(1.4f);
        Assert.True(cat.position == new Vector3(6, 0, 0));
    }

    [Fact]
    public void PageFlipsDownShowingNextAndUpShowingPrevious()
    {
        PageBehavior p = null, prev = null, next = null;
        PageFlipTrigger t = null;
        GameObject o = null;
        Kit.Load(() =>
        {
            World();
            prev = Page("prev", false);
            next = Page("next", false);
            p = Page("p", true, "previousPage", prev, "nextPage", next, "pageObject", new[] { o = Kit.Go("o") });
            t = Kit.Add<PageFlipTrigger>("t");
            t.page = p;
            t.triggerState = PS.PAGE_OPEN;
        });
        int done = 0;
        t.OnCompleteEvent += () => done++;
        var body = cat.GetComponent<Rigidbody>();
        Kit.Run(0.02f);
        Assert.False(next.gameObject.activeSelf || prev.gameObject.activeSelf || done > 0);
        p.Swipe(0, 0, 0, 0, 0, -1);
        Assert.True(next.gameObject.activeSelf && Kit.State.isFliping && body.isKinematic);
        Kit.Run(5);
        Assert.Equal((PS.PAGE_OPEN, 270f, 1), (p.GetPageState(), p.transform.eulerAngles.x, done));
        Assert.False(Kit.State.isFliping || body.isKinematic || o.activeSelf);
        Assert.Equal(new[] { "flip" }, Kit.Played(p));
        p.Swipe(0, 0, 0, 0, 0, 1);
        Assert.True(prev.gameObject.activeSelf && o.activeSelf);
        Kit.Run(5);
        Assert.Equal(PS.PAGE_CLOSE, p.GetPageState());
        Assert.False(next.gameObject.activeSelf || t.gameObject.activeSelf);
    }

    [Fact]
    public void DoorOpensOnSwipeUpAndLetsTheCatIn()
    {
        DoorBehavior d = null;
        Kit.Load(() =>
        {
            World();
            d = Door(3, true);
        });
        Kit.Run(0.02f);
        d.Swipe(0, 0, 0, 0, 0, 1);
        Kit.Run(0.1f);
        Assert.False(d.RequestEntrance());
        d.Tap(0, 0, 0);
        Assert.True(pt.position == d.transform.position);
        Kit.Run(1);
        Assert.True(d.RequestEntrance());
        Assert.Equal(new[] { "open" }, Kit.Played(d));
    }

    [Fact]
    public void LockedOrWrongWayDoorKeepsItsPageShutUntilOneLetsTheCatIn()
    {
        DoorBehavior d = null, k = null;
        PageBehavior p = null;
        Kit.Load(() =>
        {
            World();
            k = Door(0, false);
            d = Door(0, true);
            p = Page("p", true, "flipDownDoors", new[] { k, d });
        });
        Kit.Run(0.02f);
        k.Swipe(0, 0, 0, 0, 0, 1);
        d.Swipe(0, 0, 0, 0, 0, -1);
        Kit.Run(0.1f);
        p.Swipe(0, 0, 0, 0, 0, -1);
        Assert.Equal(PS.PAGE_CLOSE, p.GetPageState());
        Assert.Equal(new[] { "lock" }, Kit.Played(k));
        Assert.Empty(Kit.Played(d));
        d.Swipe(0, 0, 0, 0, 0, 1);
        Kit.Run(0.1f);
        p.Swipe(0, 0, 0, 0, 0, -1);
        Assert.Equal(PS.PAGE_FLIPDOWN, p.GetPageState());
    }
}
