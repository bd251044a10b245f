using UnityEngine;

/// <summary>
/// Keeps its object standing while its page turns, by holding the world rotation it had at Start.
/// </summary>
public class FlipHandler : MonoBehaviour
{
    bool autoHandling = true;
    Quaternion standRotation;

    void Start()
    {
        standRotation = transform.rotation;
    }

    void Update()
    {
        if (autoHandling)
        {
            transform.rotation = standRotation;
        }
    }

    public void SetAutoHandling(bool value)
    {
        autoHandling = value;
    }
}
