/*
 * Walkable ground. A tap, a double tap or a long press carrying the Walkable tag moves the cat's
 * designate point to the touched world position. Start sets longpressTag, which LongPressBegan
 * returns and LongPressExecuting checks, so presses carrying another tag are ignored.
 */
using UnityEngine;

public class WalkableBehavior : InteractiveObject {
	Transform t_catDesignatePos;

	/// <summary>
	/// Public field that marks this ground as normal or as stairs.
	/// </summary>
	public ObjectStateList.GroundType groundtype;

	public override void Tap(float tapPosX, float tapPosY, float tapPosZ) {
		t_catDesignatePos.position = new Vector3(tapPosX, tapPosY, tapPosZ);
	}

	public override void DoubleTap(float tapPosX, float tapPosY, float tapPosZ) {
		t_catDesignatePos.position = new Vector3(tapPosX, tapPosY, tapPosZ);
	}

	public override string LongPressBegan(float startX, float startY, float startZ) {
		return longpressTag;
	}

	public override void LongPressExecuting(float pressX, float pressY, float pressZ, string pressTag) {
		if (pressTag == longpressTag) {
			t_catDesignatePos.position = new Vector3(pressX, pressY, pressZ);
		}
	}

	void Start () {
		longpressTag = "Walkable";
		t_catDesignatePos = DesignatePointManager._instance.GetDesignatePointTransform("Cat");
	}
	
	void Update () {
		
	}
}
