/*
 * Attaches this object to the first collider entering its trigger, skipping liquid-tagged objects
 * and one named drink, and reports a grasp to the sway tracker once.
 */
using UnityEngine;

public class MelvelorPickMeUp : MonoBehaviour
{

    public bool PickUpAble;
    public bool DunBeenTouched = false;
    public Transform TouchedBy;
    private TheSwayy sway;

    // Use this for initialization
    void Start() {
        sway = FindObjectOfType<TheSwayy>();
    }

    void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Liquid" || (col.gameObject.name == "Drink_Beer")) {
            
        }
        else {
            if (!DunBeenTouched) {
                DunBeenTouched = true;
                sway.GraspSuccess();
                TouchedBy = col.gameObject.transform;

                // Parenting makes this object follow the grabber from then on.
                transform.parent = TouchedBy;
            }
        }
    }
}
