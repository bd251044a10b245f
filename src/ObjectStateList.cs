using UnityEngine;

public class ObjectStateList : MonoBehaviour {

	/// <summary>
	/// Last Awake wins; readers in Start or later see the instance, earlier ones may see null.
	/// </summary>
	public static ObjectStateList _instance = null;
	void Awake() {
		_instance = this;
	}

	public enum DayNightState {
		Night,
		Day
	}

	public enum PageState {
		PAGE_OPEN,
		PAGE_FLIPUP,
		PAGE_FLIPDOWN,
		PAGE_CLOSE
	}

	public enum GroundType {
		NORMAL,
		STAIRS
	}

    #region VariableState
    public bool isFliping;

	public DayNightState dayNightState = DayNightState.Day;

	//Refuse is the state been check at safe raidus, refers to something like refuse to guide
	public enum BearState {
		IDLE,
		WALK,
		RUN,
		SLEEP,
		REFUSE
	}
	public BearState bearState_Runaway;

	public bool isFlip_Jar;

	public enum OwlState {
		IDLE,
		HATE,
		FLY
	}
	public OwlState owlState;

	public bool isUsed_Switch;

	#endregion
}
