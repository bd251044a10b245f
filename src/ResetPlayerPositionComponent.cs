/*
 * Moves the scene's "Cat" designate point to `resetPosition`, either when a player enters this
 * trigger while `pageHouse` is open or when another component calls it directly. It moves the
 * designate point transform, not the player object itself.
 */
using UnityEngine;


public class ResetPlayerPositionComponent : MonoBehaviour
{
    public Transform resetPosition;
    public PageBehavior pageHouse;
    Transform t_catDesignatePos;

    public void Start()
    {
        t_catDesignatePos = DesignatePointManager._instance.GetDesignatePointTransform("Cat");
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && pageHouse.GetPageState() == ObjectStateList.PageState.PAGE_OPEN)
        {
            ResetPlayerPosition();
        }
    }

    public void ResetPlayerPosition()
    {
        t_catDesignatePos.position = resetPosition.position;
    }

}
