/*
 * Holds the flag that HidePlayerComponent sets while the player is inside a hiding trigger.
 */
using UnityEngine;

public class PlayerIsHideComponent : MonoBehaviour
{
    public bool isHide;
}
