using UnityEngine;

/// <summary>
/// The "BearAndBee" character: walks to its designate point, and once the honey flows runs for the runaway point.
/// </summary>
public class BearRunaway : MonoBehaviour
{
    [SerializeField]
    Transform runawayPoint;

    Vector3 designatePoint;
    Pathfinding.AIPath aiPath;

    void Start()
    {
        aiPath = GetComponent<Pathfinding.AIPath>();
        designatePoint = transform.position;
    }

    void Update()
    {
        if (ObjectStateList._instance.bearState_Runaway == ObjectStateList.BearState.RUN)
        {
            aiPath.destination = runawayPoint.position;
        }
        else
        {
            aiPath.destination = designatePoint;
        }
    }

    public void SetDesignatePoint(Vector3 point)
    {
        designatePoint = point;
    }
}
