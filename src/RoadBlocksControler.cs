/*
 * A DragonBones road block. Until it is damaged, an upward swipe plays the unable-to-lift
 * animation and lift clip and fires a trigger-if-not-triggered event. PlayDamage, called by
 * GateAreaDetection, plays the damage animation, disables the collider, rescans the A* graph so
 * paths can cross it, and turns interaction off.
 */
using UnityEngine;
using DragonBones;

public class RoadBlocksControler : ExtendedInteractiveObject {
	[SerializeField]
	UnityArmatureComponent roadBlocksArmature;
	bool isDamage;

	AudioSystem audio_block;
	[SerializeField]
	AudioClip liftClip;
	[SerializeField]
	AudioClip dropDownClip;
	[SerializeField]
	AudioClip damageClip;

	void Start() {
		audio_block = GetComponent<AudioSystem>();
		roadBlocksArmature.AddEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
		// Stops the armature so no animation plays until a swipe or damage starts one.
		roadBlocksArmature.animation.Stop(null);
	}

	public override void Swipe(float startX, float startY, float endX, float endY, float velocityX, float velocityY) {
		if (velocityY > 0 && !isDamage) {
			PlayUnable();
		}
	}

	public void PlayUnable() {
		roadBlocksArmature.animation.FadeIn("Unabletolift", -1, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		audio_block.PlayAudio(liftClip);
		EventManager.Instance.TriggerIfNotTriggered((int)TriggerEventID.RoadBlocksUnableToLift);
	}

	public void PlayDamage() {
		roadBlocksArmature.animation.FadeIn("damage", -1, 1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
		audio_block.PlayAudio(damageClip);
		isDamage = true;
		GetComponent<Collider>().enabled = false;
		AstarPath.active.Scan();
		SetInteractable(false);
	}

	/// <summary>
	/// Plays the drop-down clip when the animation reaches its Block_DropDown frame event.
	/// </summary>
	void OnAnimationEventHandler(string type, EventObject eventObject) {
		if (eventObject.name == "Block_DropDown") {
			audio_block.PlayAudio(dropDownClip);
		}
	}
}
