/*
 * Wraps a DragonBones armature. The Play methods fade into owl_idle, owl_hate or owl_fly, using
 * the SameLayerAndGroup fade-out mode, and SetAnimationTimeScale changes playback speed. A
 * listener registered in Awake plays flyAudioClip when a frame event named Owl_Fly arrives.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;

public class OwlController : InteractiveObject {
    public UnityArmatureComponent armature;
    AudioSystem audio_armature;
    [SerializeField]
    AudioClip flyAudioClip;

    private void Awake() {
        armature.AddEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
    }


    private void Start() {
        audio_armature = GetComponent<AudioSystem>();
    }

    /// <summary>
    /// idle
    /// </summary>
    public void PlayIdle() {
        armature.animation.FadeIn("owl_idle", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
    }

    /// <summary>
    /// 喝
    /// </summary>
    public void PlayHate() {
        armature.animation.FadeIn("owl_hate", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
    }

    /// <summary>
    /// 飞
    /// </summary>
    public void PlayFly() {
        armature.animation.FadeIn("owl_fly", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
    }

    /// <summary>
    /// 切换播放速度
    /// </summary>
    public void SetAnimationTimeScale(float scale) {
        // Scales playback speed for the whole armature animation; OwlRayController uses 2 for
        // coughing and flying and 0.25 for idle.
        armature.animation.timeScale = scale;
    }

    /// <summary>
    /// 动画事件
    /// </summary>
    void OnAnimationEventHandler(string type, EventObject eventObject) {
        if (eventObject.name == "Owl_Fly") {
            audio_armature.PlayAudio(flyAudioClip);
        }

    }

}
