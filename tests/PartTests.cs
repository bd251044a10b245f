using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class PartTests
{
    /// <summary>
    /// Public wrappers, so the test can call these base methods directly.
    /// </summary>
    class CompletingObject : ExtendedInteractiveObject
    {
        public new void Complete(int index) => base.Complete(index);
        public new void CompleteAll() => base.CompleteAll();
        public new void CleanCompleteObjects() => base.CleanCompleteObjects();
    }

    static T AddBubble<T>(int bubbleId, params object[] fields) where T : BubbleComponent, new()
    {
        // The component instantiates this resource under bubblePoint, which is its own object.
        Engine.AddResource("Bubble/" + bubbleId, Kit.Add<SpriteRenderer>("Bubble").gameObject);
        var component = Kit.Add<T>(typeof(T).Name);
        return Kit.Set(Kit.Set(component, "bubbleID", bubbleId, "bubblePoint", component.gameObject), fields);
    }

    // 1 for each bubble shown, 0 for each hidden.
    static string ShownBubbles(params Component[] components)
    {
        return string.Concat(Array.ConvertAll(components,
            component => component.GetComponentInChildren<SpriteRenderer>().gameObject.activeSelf ? 1 : 0));
    }

    /// <summary>
    /// With fail set, the exception comes from the second step, after the string was already
    /// yielded.
    /// </summary>
    static IEnumerator SevenAfterText(bool fail)
    {
        yield return "text";
        if (fail)
            throw new InvalidOperationException();
        yield return 7;
    }

    [Fact]
    public void BubblesShowForTimeOrOnEvent()
    {
        BubbleComponent[] bubbles = null;
        Kit.Load(() => bubbles = new BubbleComponent[]
        {
            AddBubble<BubbleLastingComponent>(1, "bubbleLastingTime", 1),
            AddBubble<BubbleLastingUsingTriggerComponent>(2, "bubbledelayTime", 0.5f, "bubbleLastingTime", 1f),
            AddBubble<BubbleRepeatUsingTriggerComponent>(3, "bubbleIntervalTime", 1),
        });
        // An id with no resource gives null.
        Assert.Null(ResourceInterface.InstantiateGO("Bubble/9", null, false));
        Assert.Equal("100", ShownBubbles(bubbles));
        // Event 0 is the default triggerID.
        EventManager.Instance.TriggerIfNotTriggered(0);
        // The seconds add up, so the checks fall at 0, 0.6, 1.2 and 2.2 s after event 0.
        foreach (var (seconds, shown) in new[] { (0f, "101"), (0.6f, "111"), (0.6f, "010"), (1f, "001") })
        {
            Kit.Run(seconds);
            Assert.Equal(shown, ShownBubbles(bubbles));
        }
    }

    /// <summary>
    /// The countdown and the scene trigger complete only after their 1 s, and each then hides its
    /// own object.
    /// </summary>
    [Fact]
    public void TriggersAndChainsComplete()
    {
        CounterDownTrigger countdown = null;
        SceneTrigger sceneTrigger = null;
        Kit.Load(() =>
        {
            countdown = Kit.Add<CounterDownTrigger>("Countdown");
            sceneTrigger = Kit.Add<SceneTrigger>("SceneTrigger");
            countdown.maxTime = sceneTrigger.delayTriggerTime = 1;
            Kit.AddCollider(sceneTrigger, isTrigger: true);
            Kit.Add<Collider>("Player").tag = "Player";
        });
        int count = 0;
        countdown.OnCompleteEvent += () => count++;
        sceneTrigger.OnCompleteEvent += () => count += 10;
        Kit.Run(0.9f);
        Assert.Equal(0, count);
        Kit.Run(0.3f);
        Assert.True(count == 11 && !countdown.gameObject.activeSelf && !sceneTrigger.gameObject.activeSelf);
        var chain = Kit.Add<CompletingObject>("Chain");
        var hiding = Kit.Add<OnCompleteActiveComponent>("Hiding");
        var showing = Kit.Add<OnCompleteActiveComponent>("Showing");
        showing.SetActiveOnComplete = true;
        showing.gameObject.SetActive(false);
        Kit.Set(chain, "onCompleteObjs", new ExtendedInteractiveObject[] { hiding, showing });
        chain.OnCompleteEvent += () => count++;
        // Each Complete call raises OnCompleteEvent, which adds 1 to count each time.
        chain.Complete(1);
        chain.Complete(2);
        Assert.True(count == 13 && hiding.gameObject.activeSelf && showing.gameObject.activeSelf);
        chain.CompleteAll();
        Assert.True(count == 14 && !hiding.gameObject.activeSelf && showing.gameObject.activeSelf);
        chain.CleanCompleteObjects();
        // After CleanCompleteObjects, CompleteAll is expected to throw NullReferenceException
        // rather than do nothing.
        Assert.Throws<NullReferenceException>(chain.CompleteAll);
    }

    [Fact]
    public void AudioPlaysLoopsAndStops()
    {
        AudioManager manager = null;
        Kit.Load(() => manager = Kit.Add<AudioSource>("Music").gameObject.AddComponent<AudioManager>());
        manager.Play(Kit.Clip("music"));
        var audio = Kit.Add<AudioSystem>("AudioSystem");
        audio.PlayAudio(Kit.Clip("once"));
        // 40 picks from two clips, so that both clips appear among those played.
        for (int i = 0; i < 40; i++)
            audio.PlayAudio(new[] { Kit.Clip("one"), Kit.Clip("two") });
        var played = Kit.Played(audio);
        Assert.True(Kit.Played(manager)[0] == "music" && played.Contains("one") && played.Contains("two"));
        var source = audio.GetComponent<AudioSource>();
        audio.PlayLoopAudio(Kit.Clip("loop"));
        // 42 plays: 1 "once", 40 from the pairs and 1 "loop".
        Assert.True(source.loop && source.isPlaying && source.clip.name == "loop" && source.played.Count == 42);
        audio.StopAudio();
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void CoroutineGivesValueOrRethrows()
    {
        Kit.Load(() => { });
        var host = Kit.Add<MonoBehaviour>("Host");
        var succeeding = host.StartCoroutine<int>(SevenAfterText(false));
        var failing = host.StartCoroutine<int>(SevenAfterText(true));
        Kit.Run(0.1f);
        Assert.Equal(7, succeeding.Value);
        Assert.Throws<InvalidOperationException>(() => failing.Value);
    }

    [Fact]
    public void SmallParts()
    {
        TablaSenoCoseno.initSenCos();
        // The tables are indexed in degrees: sine at 90 and cosine at 0 are both 1.
        Assert.True(TablaSenoCoseno.SenArray[90] == 1 && TablaSenoCoseno.CosArray[0] == 1);
        MeshRenderer top = null, bottom = null;
        MouseTailControler tail = null;
        Rigidbody wheel = null;
        Kit.Load(() =>
        {
            var pathPoint = Kit.Add<PathPointControler>("PathPoint", 5);
            top = pathPoint.gameObject.AddComponent<MeshRenderer>();
            bottom = Kit.Add<MeshRenderer>("Bottom");
            pathPoint.gameObject.AddComponent<SetRenderQueue>();
            Kit.Set(pathPoint, "renderer_Top", top, "renderer_Bottom", bottom, "checkRadius", 1f);
            tail = Kit.Set(Kit.Add<MouseTailControler>("MouseTail"), "cam", Kit.Add<Camera>("Camera", 0, 0, -10));
            wheel = Kit.Add<Rigidbody>("Wheel");
            wheel.gameObject.AddComponent<ExampleWheelController>().acceleration = 1000;
        });
        var tracker = Kit.Set(Kit.Add<TrackPoint>("Tracker"), "trackingObject", Kit.Point(1, 2), "positionOffset", Vector3.right);
        tracker.trackingAxis.axisX = true;
        var player = Kit.Add<Collider>("Player", 5);
        player.gameObject.layer = LayerMask.NameToLayer("Player");
        Engine.SetPointer(new Vector3(600, 300, 0), false);
        Engine.SetKey(KeyCode.UpArrow, true);
        Engine.SetKey(KeyCode.DownArrow, true);
        Kit.Run(0.1f);
        Engine.SetKey(KeyCode.UpArrow, false);
        Engine.SetKey(KeyCode.DownArrow, false);
        // 1000 over 0.1 s of key time gives 100 in size.
        Assert.Equal(-100, wheel.angularVelocity.x, 2); // up wins
        // Only x is tracked: 1 from the point plus 1 from the offset. y stays 0.
        Assert.Equal(new Vector3(2, 0, 0), tracker.transform.position);
        // Pointer (600, 300) maps to x = (0.6 * 2 - 1) * 5 = 1 and y = (0.3 * 2 - 1) * 5 = -2, at
        // the camera's z of -10.
        Assert.Equal(new Vector3(1, -2, -10), tail.transform.position);
        Assert.Equal(3000, top.material.renderQueue);
        Assert.False(top.enabled || bottom.enabled);
        player.transform.position = Vector3.zero;
        Kit.Run(0.02f);
        Assert.True(top.enabled && bottom.enabled);
    }
}
