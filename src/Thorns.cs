/*
 * A thorn obstacle. A downward swipe while the thorns are up plays the flip clip, turns off
 * FlipHandler auto handling and starts a flip. Update lerps the thorns toward looking straight up;
 * at Euler x 285 or below it disables every child collider and switches to ThornsDown. The next
 * frame in that state rescans the A* graph and destroys the object.
 */
using UnityEngine;

public class Thorns : ExtendedInteractiveObject {
	float rotationSpeed = 5f;

	enum ThornsState {
		ThornsUp,
		ThornsDown,
		ThornFlip
	}
	/// <summary>
	/// Starts as ThornsUp, the enum's first value.
	/// </summary>
	ThornsState thornsState;
	FlipHandler flipHandler;

	Collider[] cld_thorn;

	AudioSystem audio_thorns;
	[SerializeField]
	AudioClip[] thornsFlipAudioClips;

	public override void Tap(float tapPosX, float tapPosY, float tapPosZ) {
		DebugText("{0} is being Tapped, tapPos is {1},{2},{3}", transform.parent.name, tapPosX, tapPosY, tapPosZ);
	}

	public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY) {
		if (thornsState == ThornsState.ThornsUp && velocityY < 0) {
			audio_thorns.PlayAudio(thornsFlipAudioClips);
			thornsState = ThornsState.ThornFlip;
			flipHandler.SetAutoHandling(false);
			CompleteAll();
		}
	}

	void Start() {
		// Collected in Start so the flip can disable every child collider at once.
		cld_thorn = GetComponentsInChildren<Collider>();

		audio_thorns = GetComponent<AudioSystem>();
		flipHandler = GetComponent<FlipHandler>();
	}
	
	void Update() {
		switch (thornsState) {
			case ThornsState.ThornsDown:
				// Runs after the colliders are disabled, so the rescanned graph treats the old
				// thorn area as passable.
				AstarPath.active.Scan();
				Destroy(gameObject);
				break;

			case ThornsState.ThornFlip:
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(new Vector3(0, 90, 0)), Time.deltaTime * rotationSpeed);
				if (transform.rotation.eulerAngles.x <= 285f) {
					thornsState = ThornsState.ThornsDown;
					foreach (Collider col in cld_thorn) {
						col.enabled = false;
					}
				}
				break;
		}
		
	}
}
