/*
 * Debug keys: A sets the clock to a random time under twelve hours and a random time scale from 0
 * to 1, slowing hands and ticks; J logs hours, minutes and seconds.
 */
using UnityEngine;

public class ClockTest : MonoBehaviour {

    public ClockController clocky;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.A))
        {
            clocky.SetTime(Random.Range(0, 12), Random.Range(0, 60), Random.Range(0, 60));
            Time.timeScale = Random.Range(0.0f, 1.0f);

        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            Debug.Log(clocky.GetTimeHours());
            Debug.Log(clocky.GetTimeMinutes());
            Debug.Log(clocky.GetTimeSeconds());
        }
	}
}
