using UnityEngine;

/// <summary>
/// The player's cat; it walks through its A* parts to the "Cat" designate point.
/// </summary>
public class CatControler : MonoBehaviour
{
    /// <summary>
    /// Turns the cat's physics off while a page turns and back on after.
    /// </summary>
    public void SetPhysicStatus(bool status)
    {
        GetComponent<Rigidbody>().isKinematic = !status;
    }
}
