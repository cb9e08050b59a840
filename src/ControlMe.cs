/*
 * Each frame, turns one limb joint toward a target rotation built from two input axes, easing
 * there with Slerp. Start picks the axis pair for the chosen joint, and Update branches on the
 * joint type. The disabled flag freezes the elbow and wrist and parks the hand. The finger joint
 * also reads the throw axis as a rude gesture and switches the bartender to its flipped-off state.
 */
using UnityEngine;

public class ControlMe : MonoBehaviour {
    public enum LimbJoint{ Elbow, Wrist, Hand, Fingers };

    public float movementSpeed;

    [SerializeField]
    private LimbJoint joint;

    public bool isolate, isThumb;

    public Bartender TheBartender;

    private string horizontal, vertical;

    private Vector3 Movement, HandPosition;

    public bool disabled = false;

    // Use this for initialization
    void Start () {
        // Set the input accordingly
        if (joint == LimbJoint.Elbow) {
            horizontal = "ElbowHorizontal";
            vertical = "ElbowVertical";
        }
        else {
            if (joint == LimbJoint.Wrist) {
                horizontal = "WristHorizontal";
                vertical = "WristVertical";
            }
            else {
                // The hand reads the same axes as the elbow.
                if (joint == LimbJoint.Hand) {
                    horizontal = "ElbowHorizontal";
                    vertical = "ElbowVertical";
                }
                else {
                    horizontal = "RudeThrow";
                    vertical = "FingersVertical";
                }
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        Movement.x = Input.GetAxis(horizontal);
        Movement.y = Input.GetAxis(vertical);

        Quaternion DestRotation;

        if (joint == LimbJoint.Hand) {
            if (disabled)
            {
                // Mathf.Abs(0.0f) is 0, so any positive throw input sends the parked hand to a
                // fixed pose; otherwise it goes back to the last pose set while enabled.
                if (Input.GetAxis("RudeThrow") > Mathf.Abs(0.0f))
                {
                    DestRotation = Quaternion.Euler(-180, 0, 25);
                    // A factor of deltaTime*10 closes about a sixth of the remaining angle per
                    // frame at 60 fps, so turns ease in rather than snap.
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, DestRotation, Time.deltaTime * 10.0f);
                }
                else
                {
                    DestRotation = Quaternion.Euler(HandPosition);
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, DestRotation, Time.deltaTime * 10.0f);
                }
                
            }
            else
            {
                // Horizontal input spans ±180° about X and vertical ±90° about Y; the result is
                // kept for the disabled branch.
                HandPosition = new Vector3(-Movement.x * 180, Movement.y * 90, 0);
                DestRotation = Quaternion.Euler(HandPosition);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, DestRotation, Time.deltaTime * 10.0f);
            }
            


        }
        else {
            if (joint != LimbJoint.Fingers) {
                if (disabled)
                {
                    return;

                }
                else
                {

                // Elbow and wrist set world rotation rather than local rotation.
                DestRotation = Quaternion.Euler(-Movement.y * 90, 0, -Movement.x * 90);
                transform.rotation = Quaternion.Slerp(transform.rotation, DestRotation, Time.deltaTime * 10.0f);
                }
            }
            else {
                // Is Rude?
                if (!isolate && Input.GetAxis(horizontal) > Mathf.Abs(0.0f)) {

                    // This runs every frame while the gesture is held; Bartender.SetState returns
                    // early when the state is unchanged.
                    TheBartender.SetState(Bartender.BartenderState.FlippedOff);

                    DestRotation = Quaternion.Euler(-Movement.x * 90, 0, 0);
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, DestRotation, Time.deltaTime * 10.0f);
                }
                else
                {
                    // The thumb ignores vertical input and eases back to zero rotation.
                    if (isThumb) Movement.y = 0;
                    DestRotation = Quaternion.Euler( -Movement.y * 90, 0 , 0);
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, DestRotation, Time.deltaTime * 10.0f);
                }
            }
        }
	}
}
