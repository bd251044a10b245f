/*
 * While BearAndBee is inside this trigger and the runaway bear is not in RUN, points the bear's
 * designate point at t_targetPos. OnTriggerStay repeats the check each physics step, so the target
 * is applied once the bear stops running.
 */
using UnityEngine;

public class MovingBear : MonoBehaviour {
	Collider cld_pos;
	[SerializeField]
	Transform t_targetPos;
	[SerializeField]
	BearRunaway bearRunaway;

	void Start() {
		cld_pos = GetComponent<Collider>();
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Character") {
			if (other.name == "BearAndBee" && ObjectStateList._instance.bearState_Runaway != ObjectStateList.BearState.RUN) {
				bearRunaway.SetDesignatePoint(t_targetPos.position);
			}
		}
	}

	void OnTriggerStay(Collider other) {
		if (other.tag == "Character") {
			if (other.name == "BearAndBee" && ObjectStateList._instance.bearState_Runaway != ObjectStateList.BearState.RUN) {
				bearRunaway.SetDesignatePoint(t_targetPos.position);
			}
		}
	}
}
