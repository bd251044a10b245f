/// <summary>
/// IDs of the events raised through EventManager, named for what raises them.
/// </summary>
public enum TriggerEventID
{
    GuideStart = 10000,
    Trigger0Completed = 10001,
    Trigger1Completed = 10002,
    Trigger2Completed = 10003,
    Trigger3Completed = 10004,
    Trigger4Completed = 10005,
    CustomTriggerStart = 20000,
    CustomTrigger0Completed = 20001,
    CustomTrigger1Completed = 20002,
    CustomTrigger2Completed = 20003,
    CustomTrigger3Completed = 20004,
    CustomTrigger4Completed = 20005,
    CustomTrigger5Completed = 20006,
    BearFirstBubble = 100001,
    RoadBlocksUnableToLift = 100002,
    BearRefuse = 100003
}
