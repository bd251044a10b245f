/*
 * Moves an elevator between two points in steps chosen by the lifting handle. While the elevator
 * moves, it carries the player cat and switches off the cat's controller and pathfinding
 * components. The trigger callbacks track whether the cat is on board. Each `Lift` call locks the
 * cat, and only a move that ends at step zero releases it.
 */
using DG.Tweening;
using UnityEngine;

public class ElevatorController : MonoBehaviour
{
    public Transform elevator;
    public Transform startPoint;
    public Transform endPoint;
    public float liftOnceTime;

    /// <summary>
    /// This is null whenever no Player-tagged collider is inside the trigger. In that case, locking
    /// and releasing do nothing.
    /// </summary>
    CatControler cat;
    Transform oldCatParent;
    ICommand lockCat;

    AudioSystem audio_elevator;
    [SerializeField] AudioClip[] movingAudioClips;
    [SerializeField] AudioClip stopAudioClip;

    private void Start()
    {
        lockCat = new Command(LockCat, ReleaseCat);
        audio_elevator = GetComponent<AudioSystem>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            cat = other.GetComponent<CatControler>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            cat = null;
        }
    }

    /// <summary>
    /// `ratio = currentliftTimes / liftTimes`, clamped to the range 0 to 1. For example, with
    /// `liftTimes` of 4 and `currentliftTimes` of 1, the ratio is 0.25, so the target lies a
    /// quarter of the way from `startPoint` to `endPoint`.
    /// </summary>
    public void Lift(int liftTimes, int currentliftTimes)
    {
        audio_elevator.PlayAudio(movingAudioClips);
        lockCat.Execute();
        float ratio = Mathf.Clamp01((1.0f / liftTimes) * (currentliftTimes));
        Vector3 targetPos = Vector3.Lerp(startPoint.position, endPoint.position, ratio);


        elevator.DOMove(targetPos, liftOnceTime).SetEase(Ease.InOutCubic)
        .OnComplete(()=> {
            // The cat is freed and the stop sound plays only when the elevator has returned to the
            // start level. Intermediate stops keep the cat locked.
            if(currentliftTimes == 0)
            {
                lockCat.Cancel();
                audio_elevator.PlayAudio(stopAudioClip);
            }
        });
    }

    void LockCat()
    {
        if (cat)
        {
            cat.enabled = false;
            cat.GetComponent<Pathfinding.AIPath>().enabled = false;
            cat.GetComponent<Pathfinding.AIDestinationSetter>().enabled = false;
            cat.GetComponent<Pathfinding.SimpleSmoothModifier>().enabled = false;
            // The old parent is stored only when the cat is not already under the elevator. A
            // second lock during a multi-step ride therefore does not overwrite it with the
            // elevator itself.
            if (cat.transform.parent != elevator) oldCatParent = cat.transform.parent;
            cat.transform.parent = elevator;
        }
    }

    /// <summary>
    /// Restores every component that `LockCat` disabled and puts the cat back under the parent
    /// recorded when it was locked.
    /// </summary>
    void ReleaseCat()
    {
        if (cat)
        {
            cat.enabled = true;
            cat.GetComponent<Pathfinding.AIPath>().enabled = true;
            cat.GetComponent<Pathfinding.AIDestinationSetter>().enabled = true;
            cat.GetComponent<Pathfinding.SimpleSmoothModifier>().enabled = true;
            cat.transform.parent = oldCatParent;
        }
    }
}
