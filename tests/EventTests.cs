using System.Collections.Generic;
using Xunit;

public class EventTests
{
    [Fact]
    public void ListenersFireOnceOrAlwaysAndCanBeRemoved()
    {
        Kit.Load(() => { });
        var mgr = EventManager.Instance;
        int once = 0, always = 0;
        System.Action countOnce = () => once++;
        mgr.AddEvent(1, countOnce);
        mgr.AddEvent(2, () => always++);
        Assert.False(mgr.IsTriggered(1));
        mgr.TriggerIfNotTriggered(1);
        // Id 1 is already triggered, so this second call leaves once at 1.
        mgr.TriggerIfNotTriggered(1);
        // Unlike TriggerIfNotTriggered, this runs its listeners on every call, so always reaches
        // 2.
        mgr.TriggerUnrelatedTriggered(2);
        mgr.TriggerUnrelatedTriggered(2);
        Assert.Equal((1, 2), (once, always));
        Assert.True(mgr.IsTriggered(1) && mgr.IsTriggered(2));
        mgr.AddEvent(3, countOnce);
        // With its only listener removed, triggering 3 must leave once at 1.
        mgr.RemoveEvent(3, countOnce);
        mgr.TriggerIfNotTriggered(3);
        Assert.Equal(1, once);
    }

    [Fact]
    public void PostWaitsForAllItsIdsAndInstantFiresItsPostIds()
    {
        Kit.Load(() => { });
        var mgr = EventManager.Instance;
        var fired = new List<string>();
        // The post fires only once both 1 and 2 are triggered, so nothing runs after 1 alone.
        new TriggerEventPost(new[] { 1, 2 }).OnTriggerEvent += () => fired.Add("post");
        new TriggerEventInstant(new[] { 2 }, new[] { 3 });
        mgr.AddEvent(3, () => fired.Add("3"));
        mgr.TriggerIfNotTriggered(1);
        Assert.Empty(fired);
        mgr.TriggerIfNotTriggered(2);
        Assert.Equal(new[] { "post", "3" }, fired);
    }
}
