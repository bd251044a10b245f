/*
 * Completes on the first frame the page reports triggerState; isTriggerred prevents completing
 * again after re-enabling.
 */
using UnityEngine;

public class PageFlipTrigger : CustomTrigger {
    public PageBehavior page;
    public ObjectStateList.PageState triggerState;
    bool isTriggerred;
    void Update() {
        if (!isTriggerred && page.GetPageState() == triggerState) {
            Complete();
            isTriggerred = true;
        }
    }


}
