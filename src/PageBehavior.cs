/*
 * A book page the cat walks on, run by a four-state machine. Swipes start flips, and Update
 * rotates the page and settles the state. An upward swipe on an open page flips it to closed and
 * shows the previous page; a downward swipe on a closed page flips it open and shows the next
 * page. A flip needs no listed doors, or at least one door whose RequestEntrance is true, and the
 * matching disable flag must be off. During a flip the global isFliping is set and cat physics is
 * off; at the end the A* graph is rescanned and physics is restored.
 */
using UnityEngine;

public class PageBehavior : InteractiveObject {

	Transform t_catDesignatePos;
	CatControler catControler;

	#region Variable
	[SerializeField]
	ObjectStateList.PageState pageState = ObjectStateList.PageState.PAGE_CLOSE;
	/// <summary>
	/// Both vectors are passed to Quaternion.LookRotation as directions, not used as Euler angles.
	/// Open (looking straight up) reads as Euler x 270, and closed as the identity, x 0.
	/// </summary>
	Vector3 openAngle = new Vector3(0, 90, 0);
	Vector3 closeAngle = new Vector3(0,0,0);

	[SerializeField]
	float rotationSpeed = 5f;

	[SerializeField]
	bool defaultActiveState;

	[SerializeField]
	bool flipDownDisable;
	[SerializeField]
	bool flipUpDisable;

	[SerializeField]
	Transform pageFloor;												//the floor on above current page
	[SerializeField]
	Transform pageWall;													//the wall on above current page

	[SerializeField]
	PageBehavior previousPage;											//previous Page Object
	GameObject obj_previousPage;										//obj pre page
	[SerializeField]
	PageBehavior nextPage;												//next page Object
	GameObject obj_nextPage;											//obj next page
	[SerializeField]
	GameObject[] pageObject;											//things need to be setup by page state

	[SerializeField]
	DoorBehavior[] flipDownDoors;										//page contains doors can be opened by flip down
	[SerializeField]
	DoorBehavior[] flipUpDoors;											//page contains doors can be oped by flip up

	AudioSystem audio_page;
	[SerializeField]
	AudioClip[] flipAudioClips;

	#endregion
	void Awake() {
		catControler = GameObject.Find("Cat").GetComponent<CatControler>();
		if (previousPage != null)
			obj_previousPage = previousPage.gameObject;
		if (nextPage != null) 
			obj_nextPage = nextPage.gameObject;
		// Parenting floor and wall to the page makes them rotate with it during flips.
		pageFloor.parent = transform;
		pageWall.parent = transform;
	}

	void Start() {
		audio_page = GetComponent<AudioSystem>();
		longpressTag = "Walkable";
		t_catDesignatePos = DesignatePointManager._instance.GetDesignatePointTransform("Cat");
		pageFloor.rotation = Quaternion.Euler(transform.rotation.eulerAngles);
		pageWall.rotation = Quaternion.Euler(transform.rotation.eulerAngles);
		if (!defaultActiveState) {
			PageObjectSetup(false);
			// Hides pages that start inactive, together with their objects. When later activated
			// by a neighbour's flip, Start has already run and does not repeat.
			gameObject.SetActive(false);
		}
		else {
			// Only initially active pages trigger a scan at startup.
			AstarPath.active.Scan();
		}
	}

	#region VirtualFunction
	public override void Tap(float tapPosX, float tapPosY, float tapPosZ) {
		if (pageState == ObjectStateList.PageState.PAGE_OPEN) {
			DebugText("{0} try to move Character to designate point", gameObject.name);
			t_catDesignatePos.position = new Vector3(tapPosX, tapPosY, tapPosZ);
		}
	}

	public override void DoubleTap(float tapPosX, float tapPosY, float tapPosZ) {
		base.DoubleTap(tapPosX, tapPosY, tapPosZ);
		t_catDesignatePos.position = new Vector3(tapPosX, tapPosY, tapPosZ);
	}

	public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY) {
		DebugText("Swipping {0}", gameObject.name);
		bool doorPassable = false;
		if (pageState == ObjectStateList.PageState.PAGE_OPEN && velocityY > 0) {
			// if there are not any doors there, just flip it
			if(flipUpDoors.Length == 0){
				doorPassable = true;
			}
			else{
				foreach (DoorBehavior d in flipUpDoors)
					if (d.RequestEntrance()) {
						doorPassable = true;
						break;
					}
			}
			if (doorPassable && !flipUpDisable) {
				pageState = ObjectStateList.PageState.PAGE_FLIPUP;
				audio_page.PlayAudio(flipAudioClips);
				ObjectStateList._instance.isFliping = true;
				// Reveals the previous page and this page's own objects before the page rotates
				// away.
				if (previousPage != null) {
					obj_previousPage.SetActive(true);
					PageObjectSetup(true);
				}
				// Cat physics stays off until Update finishes the flip.
				catControler.SetPhysicStatus(false);
			}
		}

		if (pageState == ObjectStateList.PageState.PAGE_CLOSE && velocityY < 0) {
			// if there are not any doors there, just flip it
			if(flipDownDoors.Length == 0){
				doorPassable = true;
			}
			else{
				foreach (DoorBehavior d in flipDownDoors)
					if (d.RequestEntrance()) {
						doorPassable = true;
						break;
					}
			}
			if (doorPassable && !flipDownDisable) {
				pageState = ObjectStateList.PageState.PAGE_FLIPDOWN;
				audio_page.PlayAudio(flipAudioClips);
				ObjectStateList._instance.isFliping = true;
				if (nextPage != null) {
					obj_nextPage.SetActive(true);
					nextPage.PageObjectSetup(true);
				}
				catControler.SetPhysicStatus(false);
			}
		}
	}

	/// <summary>
	/// Always returns "Walkable", which matches the longpressTag set in Start, so
	/// LongPressExecuting accepts these presses.
	/// </summary>
	public override string LongPressBegan(float startX, float startY, float startZ) {
		DebugText("Try to flip {0} Manually", gameObject.name);
		return "Walkable";
	}

	public override void LongPressExecuting(float pressX, float pressY, float pressZ, string pressTag) {
		if (pressTag == longpressTag && pageState == ObjectStateList.PageState.PAGE_OPEN) {
			t_catDesignatePos.position = new Vector3(pressX, pressY, pressZ);
		}
	}

	#endregion

	public void PageObjectSetup(bool value) {
		foreach (GameObject pageObj in pageObject) {
			pageObj.SetActive(value);
		}
	}

	public ObjectStateList.PageState GetPageState() {
		return pageState;
	}

	void Update() {
		switch (pageState) {
			case ObjectStateList.PageState.PAGE_FLIPUP:
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(closeAngle), Time.deltaTime * rotationSpeed);
                // During flip-up, Euler x climbs from 270 toward 360. From 350 on, the next page
                // and its objects are hidden.
                if (transform.rotation.eulerAngles.x >= 350f && nextPage) {
                    nextPage.PageObjectSetup(false);
					obj_nextPage.SetActive(false);
                }
				// Euler x wraps at the closed pose, so the end can read as 360 or as a value near
				// 0.
				if (transform.rotation.eulerAngles.x == 360 || transform.rotation.eulerAngles.x <= 0.5f) {
					pageState = ObjectStateList.PageState.PAGE_CLOSE;
					ObjectStateList._instance.isFliping = false;
                    // Walkable surfaces have moved, so the pathfinding graph is rebuilt before the
                    // cat's physics returns.
                    AstarPath.active.Scan();
					catControler.SetPhysicStatus(true);
				}
				break;

			case ObjectStateList.PageState.PAGE_FLIPDOWN:
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(openAngle), Time.deltaTime * rotationSpeed);
				// During flip-down, x falls from about 359 toward 270. At 280 this page's objects
				// and the previous page are hidden, and at 270 the flip ends.
				if (transform.rotation.eulerAngles.x <= 280f) {
					PageObjectSetup(false);
					if (previousPage != null)
						obj_previousPage.SetActive(false);
				}
				if (transform.rotation.eulerAngles.x <= 270f) {
					pageState = ObjectStateList.PageState.PAGE_OPEN;
					ObjectStateList._instance.isFliping = false;
                    AstarPath.active.Scan();
					catControler.SetPhysicStatus(true);
				}
				
				break;
		}
	}
}
