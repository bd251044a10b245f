/*
 * When the collider tagged Character and named BearAndBee enters this trigger, the gesture script
 * is re-enabled, the road blocks play their damage, and the city gate becomes interactable. Both
 * the bear and this trigger object are then destroyed.
 */
using UnityEngine;

public class GateAreaDetection : ExtendedInteractiveObject {
	[SerializeField]
	GameObject owl;
	[SerializeField]
	GameObject bearAndBee;
	[SerializeField]
	GameObject curtain;
	[SerializeField]
	GameObject honeyJar;
	[SerializeField]
	DigitalRubyShared.FingersScript fingersScript;
	[SerializeField]
	RoadBlocksControler roadBlocksControler;
	[SerializeField]
	CityGateController cityGateController;

	void OnTriggerEnter(Collider other) {
		DebugText("Entering GateArea Object Name {0}, Object Tag {1}", other.name, other.tag);
		if (other.tag == "Character") {
			if (other.name == "BearAndBee") {
				fingersScript.enabled = true;
				roadBlocksControler.PlayDamage();
				cityGateController.SetInteractable(true);
				Destroy(other.gameObject);
				Destroy(gameObject);
			}
		}
	}
}
