/*
 * Drives a bee that, in the Garden state, loops along an idle path with a buzzing sound until
 * `BeeFlyOut` sends it along a one-shot leave path. When that leave path ends, the bee hides
 * itself and reports completion. In the OutsideHouse state, Start only starts the loop sound and
 * builds no tweens.
 */
using System;
using DG.Tweening;
using DragonBones;
using UnityEngine;
using Random = UnityEngine.Random;

public class BeeController : ExtendedInteractiveObject
{
    /// <summary>
    /// inner state
    /// </summary>
    public enum InnerState { Garden, OutsideHouse }

    public UnityArmatureComponent bee;
    public InnerState state;

    [SerializeField] float chaseTimeInGarden;
    [SerializeField] Transform chasePos;

    public Transform[] idlePaths;
    public float idleMoveTime;
    Tween idlePath;

    public Transform[] leavePaths;
    public float leaveMoveTime;
    Tween leavePath;

    AudioSystem audio_bee;
    [SerializeField] AudioClip angryAudioClip;
    [SerializeField] AudioClip beeLoopAudioCLip;

    void Awake()
    {
        audio_bee = GetComponent<AudioSystem>();
    }

    private void OnEnable()
    {
        
    }

    /// <summary>
    /// The AudioSystem is cached in Awake, so it already exists when Start begins the loop sound.
    /// </summary>
    void Start()
    {
        audio_bee.PlayLoopAudio(beeLoopAudioCLip);

        switch (state)
        {
            case InnerState.Garden:
                PlayFlurried();
                
                // The idle and leave waypoints are sampled once here. Later moves of those
                // transforms do not change either tween.
                var idlePaths = new Vector3[this.idlePaths.Length];
                for (int i = 0; i < this.idlePaths.Length; i++)
                {
                    idlePaths[i] = this.idlePaths[i].position;
                }
                // The idle tween runs for `idleMoveTime` per lap, restarts without end, and is
                // created paused until the `Play` below.
                idlePath = transform.DOPath(idlePaths, idleMoveTime, PathType.Linear, PathMode.Full3D).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).Pause();

                var leavePaths = new Vector3[this.leavePaths.Length];
                for (int i = 0; i < this.leavePaths.Length; i++)
                {
                    leavePaths[i] = this.leavePaths[i].position;
                }
                // The leave tween plays once without looping. Its completion hides the bee and
                // calls `CompleteAll`.
                leavePath = transform.DOPath(leavePaths, leaveMoveTime, PathType.Linear, PathMode.Full3D).SetEase(Ease.Linear).Pause()
                .OnComplete(()=> {
                    gameObject.SetActive(false);
                    CompleteAll();
                });


                idlePath.Play();

                break;
            case InnerState.OutsideHouse:
                break;
        }
    }

    /// <summary>
    /// Called by the honey controller the first time honey flows. The call swaps the buzzing loop
    /// for the angry sound and the flurried animation for the chase animation.
    /// </summary>
    public void BeeFlyOut()
    {
        audio_bee.StopAudio();
        audio_bee.PlayAudio(angryAudioClip);

        PlayChase();
        // The idle loop is paused, so only the leave path moves the transform.
        idlePath.Pause();
        leavePath.Play();
    }

    void PlayChase()
    {
        bee.animation.Play("chase");
    }

    void PlayFlurried()
    {
        bee.animation.Play("Flurried");
    }

}
