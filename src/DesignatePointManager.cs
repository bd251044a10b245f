using UnityEngine;

/// <summary>
/// Holds the designate points as children by name; "Cat" is where the cat walks to.
/// </summary>
public class DesignatePointManager : MonoBehaviour
{
    public static DesignatePointManager _instance = null;

    void Awake()
    {
        _instance = this;
    }

    public Transform GetDesignatePointTransform(string pointName)
    {
        return transform.Find(pointName);
    }
}
