/*
 * Menu button handlers that load the game scene, quit, or switch the credits screen on or off.
 * Each switch also moves UI selection to a matching button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UISystem : MonoBehaviour {

	public Camera MenuCamera;
	public GameObject CreditsScreen;
	public GameObject DefaultButton;
	public GameObject CreditsButton;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartGame () {
		// The scene is loaded by its name, so it must match a scene in the build.
		Application.LoadLevel("Main");
	}
	public void ShowCredits (){
		CreditsScreen.SetActive (true);
		// Selecting the button keeps keyboard or gamepad navigation on the credits screen.
		EventSystem.current.SetSelectedGameObject(CreditsButton);
	}
	public void ReturnToMenu (){
		CreditsScreen.SetActive (false);
		EventSystem.current.SetSelectedGameObject(DefaultButton);
	}
	public void QuitGame () {
		Application.Quit();
	}

}
