/*
 * Plays a train passing as three clips in order: approach, passing and passed. A coroutine plays
 * each clip and starts a camera shake for that clip's length, with a power drawn at random from
 * the clip's min and max range. It then waits out the clip before moving on to the next.
 * trainIsRunning spans the whole sequence.
 */
using UnityEngine;
using System.Collections;

public class TrainController : MonoBehaviour {
	public AudioClip trainSoundApproach;
	public AudioClip trainSoundPassing;
	public AudioClip trainsoundPassed;
	public Vector2 approachPowerMinMax;
	public Vector2 passingPowerMinMax;
	public Vector2 passedPowerMinMax;

	private AudioSource m_trainMakeSound;
	private float m_timeKeeper;

	private bool trainIsRunning;
	// Use this for initialization
	void Start () {
		trainIsRunning = false;
		m_trainMakeSound = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		m_timeKeeper += Time.deltaTime;
	}

	public void MakeTrainKGo() {
		// trainIsRunning holds while PlayTrain runs, so a call during a train is ignored.
		if(!trainIsRunning) {
			m_timeKeeper = 0;
			// Any running shake is stopped so the train's shakes start fresh.
			Camera.main.GetComponent<CameraShake>().StopShake();
			StartCoroutine(PlayTrain());
		}

	}

	IEnumerator PlayTrain(){
		trainIsRunning = true;
		m_trainMakeSound.PlayOneShot(trainSoundApproach);
		// The power is drawn between the vector's x and y, which serve as min and max.
		Camera.main.GetComponent<CameraShake>().ShakeCamera(Random.Range(approachPowerMinMax.x,approachPowerMinMax.y),trainSoundApproach.length);

		// Waiting the clip's length makes each clip begin as the previous one ends.
		yield return new WaitForSeconds(trainSoundApproach.length);


		m_trainMakeSound.PlayOneShot(trainSoundPassing);
		Camera.main.GetComponent<CameraShake>().ShakeCamera(Random.Range(passingPowerMinMax.x,passingPowerMinMax.y),trainSoundPassing.length);
		yield return new WaitForSeconds(trainSoundPassing.length);

		
		m_trainMakeSound.PlayOneShot(trainsoundPassed);
		Camera.main.GetComponent<CameraShake>().ShakeCamera(Random.Range(passedPowerMinMax.x,passedPowerMinMax.y),trainsoundPassed.length);
		yield return new WaitForSeconds(trainsoundPassed.length);
		// Clearing the flag lets MakeTrainKGo start the next train.
		trainIsRunning = false;
	}
}
