/*
 * On each enable, compares the global day/night state with detectState. On a match it activates
 * activeObjects and deactivates deactiveObjects; otherwise it does the reverse, unless
 * activeForever leaves both sets untouched.
 */
using UnityEngine;

public class LightContol : MonoBehaviour {
	[SerializeField]
	GameObject[] activeObjects;
	[SerializeField]
	GameObject[] deactiveObjects;
	[SerializeField]
	ObjectStateList.DayNightState detectState;
	[SerializeField]
	bool activeForever;

	void OnEnable() {
		if (ObjectStateList._instance.dayNightState == detectState) {
			foreach (GameObject item in activeObjects) {
				item.SetActive(true);
			}
			foreach (GameObject item in deactiveObjects) {
				item.SetActive(false);
			}
		}
		else {
			if (!activeForever) {
				foreach (GameObject item in activeObjects) {
					item.SetActive(false);
				}
				foreach (GameObject item in deactiveObjects) {
					item.SetActive(true);
				}
			}
		}
	}
}
