/// <summary>
/// When the interaction completes, sets this object's active state to SetActiveOnComplete.
/// </summary>
public class OnCompleteActiveComponent : ExtendedInteractiveObject
{
    public bool SetActiveOnComplete;

    public override void OnComplete()
    {
        gameObject.SetActive(SetActiveOnComplete);
    }
}
