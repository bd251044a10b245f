/*
 * Each frame, moves this object to the world point that the camera maps from the mouse position.
 */
using UnityEngine;

public class MouseTailControler : MonoBehaviour
{
	[SerializeField]
	Camera cam;

	Rigidbody rb_tail;

	void Awake() {
		rb_tail = GetComponent<Rigidbody>();
	}

	void Start () {
		
	}
	
	void Update () {
		transform.position = cam.ScreenToWorldPoint(Input.mousePosition);
	}
}
