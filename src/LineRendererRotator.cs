/*
 * Every turnDelay seconds, moves the line's second point to a new random spot about 100 units
 * ahead.
 */
using UnityEngine;

public class LineRendererRotator : MonoBehaviour {

    public float timeBorn;
    private float timeKeeper;

    public float speed = 5f;
    public float smooth = 5f;
    public float turnDelay = 2.0f;

	// Use this for initialization
	void Start () {
        timeBorn = Time.time; 

    }
	
	// Update is called once per frame
	void Update () {
        timeKeeper += Time.deltaTime;

        LineRenderer lineRend = GetComponent<LineRenderer>();

        if (timeKeeper > turnDelay) {
            // With speed 5 at 60 fps, t is about 0.08, so the point lands near the first random
            // vector.
            Vector3 getSlerpy = Vector3.Slerp(new Vector3(Random.Range(-50, 50), Random.Range(0, -35), 100), new Vector3(Random.Range(-50, 50), Random.Range(0, -35), 100), Time.deltaTime * speed);

            lineRend.SetPosition(1, getSlerpy);
            timeKeeper = 0;
        }
	}
}
