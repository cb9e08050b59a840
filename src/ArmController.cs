/*
 * Each frame, casts a ray along the elbow's up axis against the Drink layer and asks the bartender
 * to fetch whatever drink stays targeted for over half a second. While the arm is raised, it also
 * adds up how far the wrist axis moves between frames, and reports a wave to the sway tracker and
 * the bartender once that total passes a threshold.
 */
using UnityEngine;

public class ArmController : MonoBehaviour {

    public Transform ShoulderTransform;

    public Transform ElbowTransform;

    public Transform HandTransform;

    public Bartender TheBartender;

    private TheSwayy sway;

    public bool IsWaving = false;

    private float LastWristZ = 0;

    public float WaveTimer = 0;

    private GameObject PointingAt = null;

    private float PointingAtTimer = 0f;

    void Start() {
        sway = FindObjectOfType<TheSwayy>();
    }
    // Update is called once per frame
    void Update() {

        // Get Elbow's up vector
        Vector3 upVector = ElbowTransform.up;

        // Create a ray cast for pointing at a drink
        RaycastHit hit;
        int layerMask = 1 << LayerMask.NameToLayer("Drink");

        // Only Drink-layer colliders up to 100 units away are hit; a miss clears the target, which
        // resets the timer below.
        if (Physics.Raycast(ElbowTransform.position, upVector, out hit, 100, layerMask)) {
            PointingAt = hit.collider.gameObject;
        }
        else {
            PointingAt = null;
        }

            if (PointingAt != null) {

                PointingAtTimer += Time.deltaTime;


            if (PointingAtTimer > 0.5f) {
                // If the bartender refuses, the timer is kept, so the request is retried every
                // frame while the point holds.
                if (TheBartender.PointedAt(PointingAt)) {
                    PointingAt = null;

                    // Reset the timer
                    PointingAtTimer = 0;
                }
                
            }
        } else {
            // Reset the point
            PointingAtTimer = 0;
        }

        float WristZ = Input.GetAxis("WristHorizontal");

        // Only count waving while the arm is raised
        if (upVector.y > 0.4f)
        {
            // Adds up the wrist's travel, not its position: swinging from -1 to 1 and back adds 4,
            // and another half swing reaches 6, which passes 5.
            WaveTimer += Mathf.Abs(WristZ - LastWristZ);

            bool Waved = WaveTimer > 5;

            // Lets wave
            if (!IsWaving) {
                if (Waved) {
                    // We Waved
                    sway.WaveSuccess();
                    TheBartender.PlayerWaved();
                    WaveTimer = 0;
                }
            }

            Debug.DrawLine(ElbowTransform.position, ElbowTransform.position + upVector*10 , Color.green);
        }
        else {
            WaveTimer = 0;
            Debug.DrawLine(ElbowTransform.position, ElbowTransform.position + upVector * 10, Color.blue);
        }

        LastWristZ = WristZ;

    }
}
