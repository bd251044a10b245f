/*
 * Runs a tutorial as a chain of event IDs. Awake turns completions of trigger[i] and
 * customTrigger[i] into one-time raises of consecutive IDs. It then registers listeners that show
 * or hide guide objects, enable later custom triggers or load Level2. Finally it hides everything
 * and raises the start IDs. Listeners must exist before the start IDs are raised, because
 * EventManager does not replay earlier raises.
 */
using UnityEngine;

public class GuideController : MonoBehaviour {

    public ExtendedInteractiveObject[] trigger;
    public CustomTrigger[] customTrigger;
    public GameObject[] guide;

    void Awake() {
        var mgr = EventManager.Instance;
        for (int i = 0; i < trigger.Length; ++i) {
            // The listeners below expect Trigger0Completed + i to equal the enum's
            // TriggeriCompleted; for example, i = 2 must give Trigger2Completed. Because t is
            // declared inside the loop, each lambda keeps its own ID.
            int t = (int)TriggerEventID.Trigger0Completed + i;
            trigger[i].OnCompleteEvent += () => mgr.TriggerIfNotTriggered(t);
        }

        for (int i = 0; i < customTrigger.Length; ++i) {
            int t = (int)TriggerEventID.CustomTrigger0Completed + i;
            customTrigger[i].OnCompleteEvent += () => mgr.TriggerIfNotTriggered(t);
        }


        // guide[4] appears on the first bubble only if trigger 4 has not completed yet;
        // Trigger4Completed hides it again.
        new TriggerEventPost(new int[] { (int)TriggerEventID.BearFirstBubble }).OnTriggerEvent += () => {
            if (!mgr.IsTriggered((int)TriggerEventID.Trigger4Completed)) {
                guide[4].SetActive(true);
            }
        };


        new TriggerEventPost(new int[] { (int)TriggerEventID.GuideStart }).OnTriggerEvent += () => {
            guide[0].SetActive(true); };

        // Fires once all of triggers 0 to 2 have completed, in any order, since each ID is raised
        // at most once.
        new TriggerEventPost(new int[] { (int)TriggerEventID.Trigger0Completed, (int)TriggerEventID.Trigger1Completed,
            (int)TriggerEventID.Trigger2Completed }).OnTriggerEvent += () => {
            guide[0].SetActive(false);
            guide[1].SetActive(true);
            customTrigger[0].gameObject.SetActive(true);
            customTrigger[1].gameObject.SetActive(true);
            customTrigger[2].gameObject.SetActive(true);
        };

        new TriggerEventPost(new int[] { (int)TriggerEventID.Trigger3Completed }).OnTriggerEvent += () => {
            customTrigger[5].gameObject.SetActive(true);
        };

        new TriggerEventPost(new int[] { (int)TriggerEventID.Trigger4Completed }).OnTriggerEvent += () => { 
            guide[4].SetActive(false); 
        };


        // The guide[2] hint appears only if custom trigger 1 has not already been completed.
        new TriggerEventPost(new int[] { (int)TriggerEventID.CustomTrigger0Completed }).OnTriggerEvent += () => {
            guide[1].SetActive(false);
            if (!mgr.IsTriggered((int)TriggerEventID.CustomTrigger1Completed)) {
                guide[2].SetActive(true);
            }


        };

        new TriggerEventPost(new int[] { (int)TriggerEventID.CustomTrigger1Completed }).OnTriggerEvent += () => { 
            guide[2].SetActive(false); 
        };

        new TriggerEventPost(new int[] { (int)TriggerEventID.CustomTrigger2Completed }).OnTriggerEvent += () => {
            guide[3].SetActive(true);
            customTrigger[3].gameObject.SetActive(true);
            customTrigger[4].gameObject.SetActive(true);
        };

        new TriggerEventPost(new int[] { (int)TriggerEventID.CustomTrigger3Completed }).OnTriggerEvent += () => { 
            guide[3].SetActive(false); 
        };

        new TriggerEventPost(new int[] { (int)TriggerEventID.CustomTrigger4Completed }).OnTriggerEvent += () => { 
            guide[3].SetActive(false); 
        };

        new TriggerEventPost(new int[] { (int)TriggerEventID.CustomTrigger5Completed }).OnTriggerEvent += () => { 
            SceneInterface.LoadScene(SceneID.Level2); 
        };

        // Custom triggers start inactive, and the listeners above switch them on stage by stage.
        for (int i = 0; i < customTrigger.Length; ++i) {
            customTrigger[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < guide.Length; ++i) {
            guide[i].SetActive(false);
        }

        // GuideStart is raised after the hide loops, so guide[0] stays visible; raising it earlier
        // would let the loop hide it again.
        mgr.TriggerIfNotTriggered((int)TriggerEventID.GuideStart);
        mgr.TriggerIfNotTriggered((int)TriggerEventID.CustomTriggerStart);

    }

    // Update is called once per frame
    void Update() {
    }
}
