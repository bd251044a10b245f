using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class PartTests
{
    class Chain : ExtendedInteractiveObject
    {
        public void One(int i) => Complete(i);
        public void All() => CompleteAll();
        public void Clean() => CleanCompleteObjects();
    }

    static T Bub<T>(int id, params object[] f) where T : BubbleComponent, new()
    {
        Engine.AddResource("Bubble/" + id, Kit.Add<SpriteRenderer>("B").gameObject);
        var c = Kit.Add<T>("C");
        return Kit.Set(Kit.Set(c, "bubbleID", id, "bubblePoint", c.gameObject), f);
    }

    static string On(params Component[] cs) =>
        string.Concat(Array.ConvertAll(cs, c => c.GetComponentInChildren<SpriteRenderer>().gameObject.activeSelf ? 1 : 0));

    static IEnumerator Gen(bool fail)
    {
        yield return "s";
        if (fail)
            throw new InvalidOperationException();
        yield return 7;
    }

    [Fact]
    public void BubblesShowForTimeOrOnEvent()
    {
        BubbleComponent a = null, b = null, r = null;
        Kit.Load(() =>
        {
            a = Bub<BubbleLastingComponent>(1, "bubbleLastingTime", 1);
            b = Bub<BubbleLastingUsingTriggerComponent>(2, "bubbledelayTime", 0.5f, "bubbleLastingTime", 1f);
            r = Bub<BubbleRepeatUsingTriggerComponent>(3, "bubbleIntervalTime", 1);
        });
        Assert.Null(ResourceInterface.InstantiateGO("Bubble/9", null, false));
        Assert.Equal("100", On(a, b, r));
        EventManager.Instance.TriggerIfNotTriggered(0);
        foreach (var (t, on) in new[] { (0f, "101"), (0.6f, "111"), (0.6f, "010"), (1f, "001") })
        {
            Kit.Run(t);
            Assert.Equal(on, On(a, b, r));
        }
    }

    [Fact]
    public void TriggersAndChainsComplete()
    {
        Kit.Load(() => { });
        var d = Kit.Add<CounterDownTrigger>("D");
        var s = Kit.Add<SceneTrigger>("S");
        d.maxTime = s.delayTriggerTime = 1;
        s.gameObject.AddComponent<Collider>().isTrigger = true;
        Kit.Add<Collider>("P").tag = "Player";
        int n = 0;
        d.OnCompleteEvent += () => n++;
        s.OnCompleteEvent += () => n += 10;
        Kit.Run(0.9f);
        Assert.Equal(0, n);
        Kit.Run(0.3f);
        Assert.True(n == 11 && !d.gameObject.activeSelf && !s.gameObject.activeSelf);
        var c = Kit.Add<Chain>("C");
        var h = Kit.Add<OnCompleteActiveComponent>("H");
        var v = Kit.Add<OnCompleteActiveComponent>("V");
        v.SetActiveOnComplete = true;
        v.gameObject.SetActive(false);
        Kit.Set(c, "onCompleteObjs", new ExtendedInteractiveObject[] { h, v });
        c.OnCompleteEvent += () => n++;
        c.One(1);
        c.One(2);
        Assert.True(n == 13 && h.gameObject.activeSelf && v.gameObject.activeSelf);
        c.All();
        Assert.True(n == 14 && !h.gameObject.activeSelf && v.gameObject.activeSelf);
        c.Clean();
        Assert.Throws<NullReferenceException>(c.All);
    }

    [Fact]
    public void AudioPlaysLoopsAndStops()
    {
        Kit.Load(() => { });
        var m = Kit.Add<AudioSource>("M");
        m.gameObject.AddComponent<AudioManager>().Play(Kit.Clip("m"));
        var s = Kit.Add<AudioSystem>("S");
        s.PlayAudio(Kit.Clip("o"));
        for (int i = 0; i < 40; i++)
            s.PlayAudio(new[] { Kit.Clip("a"), Kit.Clip("b") });
        var p = Kit.Played(s);
        Assert.True(m.played[0].name == "m" && p.Contains("a") && p.Contains("b"));
        var src = s.GetComponent<AudioSource>();
        s.PlayLoopAudio(Kit.Clip("l"));
        Assert.True(src.loop && src.isPlaying && src.clip.name == "l" && src.played.Count == 42);
        s.StopAudio();
        Assert.False(src.isPlaying);
    }

    [Fact]
    public void CoroutineGivesValueOrRethrows()
    {
        Kit.Load(() => { });
        var h = Kit.Add<MonoBehaviour>("H");
        var ok = h.StartCoroutine<int>(Gen(false));
        var bad = h.StartCoroutine<int>(Gen(true));
        Kit.Run(0.1f);
        Assert.Equal(7, ok.Value);
        Assert.Throws<InvalidOperationException>(() => bad.Value);
    }

    [Fact]
    public void SmallParts()
    {
        TablaSenoCoseno.initSenCos();
        Assert.True(TablaSenoCoseno.SenArray[90] == 1 && TablaSenoCoseno.CosArray[0] == 1);
        Kit.Load(() => { });
        var t = Kit.Set(Kit.Add<TrackPoint>("T"), "trackingObject", Kit.Go("O", 1, 2).transform, "positionOffset", Vector3.right);
        t.trackingAxis.axisX = true;
        var pp = Kit.Add<PathPointControler>("PP", 5);
        var top = pp.gameObject.AddComponent<MeshRenderer>();
        var bot = Kit.Add<MeshRenderer>("B");
        pp.gameObject.AddComponent<SetRenderQueue>();
        Kit.Set(pp, "renderer_Top", top, "renderer_Bottom", bot, "checkRadius", 1f);
        var p = Kit.Add<Collider>("P", 5);
        p.gameObject.layer = LayerMask.NameToLayer("Player");
        var m = Kit.Set(Kit.Add<MouseTailControler>("M"), "cam", Kit.Add<Camera>("C", 0, 0, -10));
        var w = Kit.Add<Rigidbody>("W");
        w.gameObject.AddComponent<ExampleWheelController>().acceleration = 1000;
        Engine.SetPointer(new Vector3(600, 300, 0), false);
        Engine.SetKey(KeyCode.UpArrow, true);
        Engine.SetKey(KeyCode.DownArrow, true);
        Kit.Run(0.1f);
        Engine.SetKey(KeyCode.UpArrow, false);
        Engine.SetKey(KeyCode.DownArrow, false);
        Assert.Equal(-100, w.angularVelocity.x, 2);
        Assert.Equal(new Vector3(2, 0, 0), t.transform.position);
        Assert.Equal(new Vector3(1, -2, -10), m.transform.position);
        Assert.Equal(3000, top.material.renderQueue);
        Assert.False(top.enabled || bot.enabled);
        p.transform.position = Vector3.zero;
        Kit.Run(0.02f);
        Assert.True(top.enabled && bot.enabled);
    }
}
