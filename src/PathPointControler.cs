/*
 * Every frame, hides both marker renderers while any Player-layer collider is within checkRadius
 * of this object and shows them otherwise. The gizmo draws that radius in the editor.
 */
using UnityEngine;

public class PathPointControler : MonoBehaviour {
	[SerializeField]
	MeshRenderer renderer_Top;
	[SerializeField]
	MeshRenderer renderer_Bottom;

	[SerializeField]
	float checkRadius;
	Collider[] detectList;

	void Update() {
		detectList = Physics.OverlapSphere(transform.position, checkRadius, 1<<LayerMask.NameToLayer("Player"));
		if (detectList.Length != 0) {
			renderer_Top.enabled = false;
			renderer_Bottom.enabled = false;
		}
		else {
			renderer_Top.enabled = true;
			renderer_Bottom.enabled = true;
		}
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, checkRadius);
	}

}
