/*
 * A swipeable doorway that controls whether PageBehavior may flip a page. When the door is
 * interactable and closed, a swipe in openDirection starts an opening state, and Update lerps
 * doorHolder until it has turned 60 degrees from its rest angle. In the open state, Update checks
 * a sphere around detectionPos for Player-layer colliders and stores the result in isInPosition.
 * RequestEntrance combines that flag with the door state. A doorway with no door panel counts as
 * open from OnEnable, so only the player check applies to it.
 */
using UnityEngine;

public class DoorBehavior : ExtendedInteractiveObject {
	Transform t_catDesignatePos;

	[SerializeField]
	Transform detectionPos;
	[SerializeField]
	float checkRadius;
	/// <summary>
	/// Refilled each frame, but only while the status is DOOR_OPEN.
	/// </summary>
	Collider[] detectlist;
	/// <summary>
	/// Reset to false on each enable. It becomes true only once an open doorway has seen a Player
	/// collider within checkRadius.
	/// </summary>
	bool isInPosition;
	/// <summary>
	/// Used as a Lerp fraction per frame. At about 60 fps, 0.016 * 8 ≈ 0.13, so each frame covers
	/// roughly 13% of the remaining rotation.
	/// </summary>
	float rotationSpeed = 8f;

	#region VariableAboutDoor
	[SerializeField]
	bool hasDoor;
	/// <summary>
	/// DOOR_OPENUP and DOOR_CLOSEDOWN are the moving states that Update animates. DOOR_CLOSE and
	/// DOOR_OPEN are the resting states.
	/// </summary>
	enum DoorStatus {
		DOOR_CLOSE,
		DOOR_OPEN,
		DOOR_OPENUP,
		DOOR_CLOSEDOWN
	}
	DoorStatus doorStatus;

	[SerializeField]
	Transform doorHolder;
	[SerializeField]
	OpenDirection openDirection;
	/// <summary>
	/// Chooses which velocity sign opens the door and which Euler axis is tested for completion:
	/// LEFT/RIGHT use y, UP/DOWN use z.
	/// </summary>
	enum OpenDirection {
		UP,
		DOWN,
		LEFT,
		RIGHT
	}
	[SerializeField]
	Vector3 closeAngle;
	[SerializeField]
	Vector3 openAngle;
	/// <summary>
	/// Set in Awake only when hasDoor is true.
	/// </summary>
	Vector3 defaultAngle;

	AudioSystem audio_door;
	[SerializeField]
	AudioClip[] openAudioClip;
	public void OpenDoorAudio() {
		audio_door.PlayAudio(openAudioClip);
	}
	[SerializeField]
	AudioClip unlockAudioClip;
	public void UnlockDoorAudio() {
		audio_door.PlayAudio(unlockAudioClip);
	}
	[SerializeField]
	AudioClip[] lockDownAudioClip;

	#endregion

	#region VirtualFunction

	public override void Tap(float tapPosX, float tapPosY, float tapPosZ) {
		base.Tap(tapPosX, tapPosY, tapPosZ);
		// Sends the cat to the doorway itself, where the Update sphere check can see it.
		t_catDesignatePos.position = detectionPos.position;
	}

	public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY) {
		//Check LockedState
        if (!GetInteractable()) {
            audio_door.PlayAudio(lockDownAudioClip);
            return;
        }
        else if(doorStatus == DoorStatus.DOOR_CLOSE){
            if (hasDoor) {
                // Runs on every swipe of a closed door that has a panel, before the direction is
                // checked, so a wrong-direction swipe still reaches it.
                CompleteAll();
                switch (openDirection) {
                    case OpenDirection.UP:
                        // UP opens on positive velocityY, DOWN on negative velocityY, LEFT on
                        // negative velocityX, RIGHT on positive velocityX. A swipe with the wrong
                        // sign leaves the door closed.
                        if (velocityY > 0) {
                            doorStatus = DoorStatus.DOOR_OPENUP;
                            OpenDoorAudio();
                        }
                        break;

                    case OpenDirection.DOWN:
                        if (velocityY < 0) {
                            doorStatus = DoorStatus.DOOR_OPENUP;
                            OpenDoorAudio();
                        }
                        break;

                    case OpenDirection.LEFT:
                        if (velocityX < 0) {
                            doorStatus = DoorStatus.DOOR_OPENUP;
                            OpenDoorAudio();
                        }
                        break;

                    case OpenDirection.RIGHT:
                        if (velocityX > 0) {
                            doorStatus = DoorStatus.DOOR_OPENUP;
                            OpenDoorAudio();
                        }
                        break;
                }
            }
        }
	}
	#endregion

	/// <summary>
	/// Doorless: the result is the player check alone. With a door, the door must also be fully
	/// open. For example, a door still in DOOR_OPENUP returns false even with the cat standing
	/// there.
	/// </summary>
	public bool RequestEntrance() {
		if (!hasDoor) {
			return isInPosition;
		}
		else {
			return (hasDoor && doorStatus == DoorStatus.DOOR_OPEN && isInPosition);
		}
	}

	private void OnEnable() {

		isInPosition = false;
		
		if(hasDoor){
			doorStatus = DoorStatus.DOOR_CLOSE;
			// Puts the holder back at its rest angle so a re-enabled page shows the door shut.
			doorHolder.localEulerAngles = defaultAngle;
		}
		else{
			// Lets Update run the player sphere check straight away for a doorway with no panel.
			doorStatus = DoorStatus.DOOR_OPEN;
		}
	}

    private void Awake()
    {
		// Captured before any OnEnable rotation change, so OnEnable can restore the holder's rest angle.
		if (hasDoor) defaultAngle = doorHolder.localEulerAngles;
    }

    void Start () {
		// Needs DesignatePointManager._instance to be set before this Start runs.
		t_catDesignatePos = DesignatePointManager._instance.GetDesignatePointTransform("Cat");
		audio_door = GetComponent<AudioSystem>();
	}
	
	void Update () {
		switch (doorStatus) {
			case DoorStatus.DOOR_CLOSEDOWN:
				doorHolder.rotation = Quaternion.Lerp(doorHolder.rotation, Quaternion.Euler(closeAngle), Time.deltaTime * rotationSpeed);
				if (doorHolder.rotation.eulerAngles == defaultAngle) {
					doorStatus = DoorStatus.DOOR_CLOSE;
				}
				break;

			case DoorStatus.DOOR_OPENUP:
				// Lerp only approaches openAngle and never quite reaches it, so completion is
				// judged by the 60-degree test below rather than by arrival.
				doorHolder.rotation = Quaternion.Lerp(doorHolder.rotation, Quaternion.Euler(openAngle), Time.deltaTime * rotationSpeed);
				Debug.Log(doorHolder.rotation.eulerAngles);

				if(openDirection == OpenDirection.LEFT || openDirection == OpenDirection.RIGHT){
					// Opening is done once the door has turned 60 degrees from its rest angle, either
					// way; DeltaAngle takes the turn across the 0/360 wrap.
					if(Mathf.Abs(Mathf.DeltaAngle(defaultAngle.y, doorHolder.rotation.eulerAngles.y)) >= 60){
						doorStatus = DoorStatus.DOOR_OPEN;
					}
				}
				if(openDirection == OpenDirection.UP || openDirection == OpenDirection.DOWN){
					// Example: rest z of 0 and current z of 300 give DeltaAngle -60, whose
					// absolute value is 60, so the door counts as open.
					if(Mathf.Abs(Mathf.DeltaAngle(defaultAngle.z, doorHolder.rotation.eulerAngles.z)) >= 60){
						doorStatus = DoorStatus.DOOR_OPEN;
					}
				}
				
				break;
			
			case DoorStatus.DOOR_OPEN:
				// 1 << layer builds a mask containing only the Player layer.
				detectlist = Physics.OverlapSphere(detectionPos.position, checkRadius, 1<<LayerMask.NameToLayer("Player"));
				if (detectlist.Length != 0) {
					isInPosition = true;
				}
				else {
					isInPosition = false;
				}
				break;
		}
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(detectionPos.position, checkRadius);
	}
}
