// Stand-in for the A* Pathfinding Project: no graph, agents walk straight to their destination.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    void Awake()
    {
        active = this;
    }

    public void Scan()
    {
        Debug.Log("AstarPath.Scan: no graph to scan in the stand-in");
    }
}

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public Vector3 destination;
        public float maxSpeed = 5;

        void Awake()
        {
            destination = transform.position;
        }

        void Update()
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, maxSpeed * Time.deltaTime);
        }
    }

    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;

        void Update()
        {
            AIPath ai = GetComponent<AIPath>();
            if (target && ai) ai.destination = target.position;
        }
    }

    // Nothing to smooth: paths are straight lines.
    public class SimpleSmoothModifier : MonoBehaviour
    {
    }
}
