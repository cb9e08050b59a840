using UnityEngine;

public class BoozeBalls : MonoBehaviour {

    public float timeBorn;
    public TheSwayy sway;

    public float deathDelay = 2.0f;

    // Use this for initialization
    void Start () {
        timeBorn = Time.time; 
    }
	
	// Update is called once per frame
	void Update () {
        // A ball that outlives deathDelay or drops below y 0 counts as a failed swallow, if sway
        // is assigned.
        if (Time.time > timeBorn + deathDelay) {
            if (sway != null) {
                sway.SwallowFailure();
            }

            Destroy(gameObject);
        }
        // Destroy waits for the frame's end, so a ball past both limits fails only once.
        else if (transform.position.y < 0) {

            if (sway != null) {
                sway.SwallowFailure();
            }

            Destroy(gameObject);
        }
	}
}
