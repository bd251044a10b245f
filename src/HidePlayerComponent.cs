/*
 * Hides the player while inside this trigger: entering sets the flag on a Player-tagged collider's
 * PlayerIsHideComponent, and leaving clears it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HidePlayerComponent : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
            other.GetComponent<PlayerIsHideComponent>().isHide = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Player"))
            other.GetComponent<PlayerIsHideComponent>().isHide = false;
    }
}
