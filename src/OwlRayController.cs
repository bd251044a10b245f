/*
 * Drives the owl's searchlight and its states through the shared ObjectStateList.owlState. Start
 * sweeps the ray left, center, right, center and back forever. Update alternates IDLE and HATE on
 * countdown timers, and in FLY it raises the owl while detectPage is closed, destroying it above
 * destoryPos. The trigger callbacks raise an alarm when a non-hidden Player is in the scan volume
 * while scanning. Leaving the volume restores the lights and input.
 */
using UnityEngine;
using DG.Tweening;
using DigitalRubyShared;

public class OwlRayController : ExtendedInteractiveObject {
    public Transform ray;
    public Vector3 rotateLeft;
    public Vector3 rotateCenter;
    public Vector3 rotateRight;
    public float time;

    Rigidbody rb_owl;

    /// <summary>
    /// idle动画播放时间
    /// </summary>
    [SerializeField]
    float idleTime;
    float idleTimeCounter;

    /// <summary>
    /// 喝咳嗽动画播放时间
    /// </summary>
    [SerializeField]
    float hateTime;
    float hateTimeCounter;

    /// <summary>
    /// 猫头鹰起飞速度
    /// </summary>
    [SerializeField]
    float flyingSpeed;

    [SerializeField]
    Transform destoryPos;

    //告警的声音系统
    AudioSystem audio_Owl;
    [SerializeField]
    AudioClip alarmAudioClip;


    [SerializeField]
    AudioClip[] coughAudioClips;

    [SerializeField]
    FingersScript fingersScript;

    [SerializeField]
    OwlController owlController;

    /// <summary>
    /// 电视使用预制体
    /// </summary>
    [SerializeField]
    PageBehavior detectPage;

    [SerializeField]
    GameObject scanArea;

    /// <summary>
    /// isAlarm stops OnTriggerStay from re-alarming on every physics step until the player exits.
    /// </summary>
    bool isAlarm = false;
    /// <summary>
    /// Set false when the owl flies, which turns off both alarm checks.
    /// </summary>
    public bool isScanning = true;

    [SerializeField]
    GameObject scanLight;
    [SerializeField]
    GameObject alarmLight;

    private Transform t_catDesignatePos;
    public Transform resetPos;

    private void Awake() {
        rb_owl = GetComponent<Rigidbody>();
    }

    private void OnEnable() {
        // This runs on every enable, so timers and lights are reset each time the object becomes
        // active again.
        switch (ObjectStateList._instance.owlState) {
            //如果是起飞状态就直接起飞
            case ObjectStateList.OwlState.FLY:
                owlController.PlayFly();
                owlController.SetAnimationTimeScale(2f);
                scanArea.SetActive(false);
                isScanning = false;
                break;

            //其他状态就初始化猫头鹰
            default:
                idleTimeCounter = idleTime;
                hateTimeCounter = hateTime;
                alarmLight.SetActive(false);
                scanLight.SetActive(true);
                break;
        }
    }

    // Start is called before the first frame update
    void Start() {
        t_catDesignatePos = DesignatePointManager._instance.GetDesignatePointTransform("Cat");

        audio_Owl = GetComponent<AudioSystem>();
        // Four linear rotations of `time` each make one sweep last 4 × time; for example, time 1.5
        // gives 6 seconds, and SetLoops(-1) repeats it forever.
        ray.rotation = Quaternion.Euler(rotateLeft);
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(ray.DORotate(rotateCenter, time).SetEase(Ease.Linear))
            .Append(ray.DORotate(rotateRight, time).SetEase(Ease.Linear))
            .Append(ray.DORotate(rotateCenter, time).SetEase(Ease.Linear))
            .Append(ray.DORotate(rotateLeft, time).SetEase(Ease.Linear)).SetLoops(-1).Play();
    }

    // Update is called once per frame
    void Update() {
        switch (ObjectStateList._instance.owlState) {
            case ObjectStateList.OwlState.IDLE:
                // Counters count down by deltaTime and switch only after dropping below zero, so
                // each state lasts about its set time plus one frame.
                if (idleTimeCounter < 0) {
                    owlController.PlayHate();
                    owlController.SetAnimationTimeScale(2f);
                    audio_Owl.PlayAudio(coughAudioClips);
                    hateTimeCounter = hateTime;
                    ObjectStateList._instance.owlState = ObjectStateList.OwlState.HATE;
                } else {
                    idleTimeCounter -= Time.deltaTime;

                }
                break;
            case ObjectStateList.OwlState.HATE:
                if (hateTimeCounter < 0) {
                    owlController.PlayIdle();
                    owlController.SetAnimationTimeScale(0.25f);
                    idleTimeCounter = idleTime;
                    ObjectStateList._instance.owlState = ObjectStateList.OwlState.IDLE;
                } else {
                    hateTimeCounter -= Time.deltaTime;
                }
                break;

            case ObjectStateList.OwlState.FLY:
                // The owl rises only while detectPage is closed; in any other page state it
                // hovers.
                if (detectPage.GetPageState() == ObjectStateList.PageState.PAGE_CLOSE) {
                    // flyingSpeed is in units per second; for example, speed 2 on a 0.5 s frame
                    // lifts the owl 1 unit.
                    transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * flyingSpeed, transform.position.z);
                }
                if (transform.position.y > destoryPos.position.y) {
                    Destroy(gameObject);
                }


                break;
            default:

                break;
        }

    }

    void OnTriggerEnter(Collider other) {
        //包围盒组件依然有触发，所以需要tag判断
        if (other.tag.Equals("Player") && isScanning && !other.GetComponent<PlayerIsHideComponent>().isHide) {
            isAlarm = true;
            audio_Owl.PlayAudio(alarmAudioClip);
            // Turning off fingersScript blocks touch gestures until the player leaves the volume.
            fingersScript.enabled = false;
            alarmLight.SetActive(true);
            scanLight.SetActive(false);
            // Each alarm moves the Cat designate point to resetPos.
            t_catDesignatePos.position = resetPos.position;
        }
    }
    void OnTriggerExit(Collider other) {
        if (other.tag.Equals("Player")) {
            // Exit clears the alarm for any Player, hidden or not, whatever isScanning is.
            isAlarm = false;
            alarmLight.SetActive(false);
            scanLight.SetActive(true);
            fingersScript.enabled = true;
        }
    }
    void OnTriggerStay(Collider other) {
        // This repeats the Enter check each step while not alarmed. A player who entered hidden
        // and stops hiding inside the volume therefore still triggers the alarm.
        if (other.tag.Equals("Player") && isScanning && !isAlarm && !other.GetComponent<PlayerIsHideComponent>().isHide) {
            isAlarm = true;
            audio_Owl.PlayAudio(alarmAudioClip);
            fingersScript.enabled = false;
            alarmLight.SetActive(true);
            scanLight.SetActive(false);
            t_catDesignatePos.position = resetPos.position;
        }
    }
}
