using UnityEngine;

/// <summary>
/// Holds the drunkenness level that sets the camera shake for each swallow.
/// </summary>
public class TheDrank : MonoBehaviour {
	public float theLiver = 10;
	float alcoholicBloat = 0;	//how bloated you are with booze
	public float numberOfDrinks = 8; //number of drinks
	public float bloatDuration = 0.1f;
	float timeKeeper = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timeKeeper += Time.deltaTime;
		// Every theLiver seconds the bloat drops by 0.1, never below 0.
		if(timeKeeper >= theLiver) {
		alcoholicBloat -= 0.1f;
		alcoholicBloat = Mathf.Clamp(alcoholicBloat,0,1000);
		timeKeeper = 0;
		}
	}

	public void increaseTheDrank(float alcohol) {
		alcoholicBloat += alcohol*0.001f;
		// Power and length both grow with the drink count; with bloat 0.002 and 8 drinks that is
		// power 0.016 over 0.8 seconds.
		Camera.main.GetComponent<CameraShake>().ShakeCamera((alcoholicBloat * numberOfDrinks),(bloatDuration * numberOfDrinks));
	}
}
