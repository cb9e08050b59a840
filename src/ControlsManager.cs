using UnityEngine;

public class ControlsManager : MonoBehaviour {

    public ControlMe[] controllables;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Element 0 and element 2 are toggled in opposite ways, so the array order matters. With
        // neither button held, the flags stay as they are.
        if (Input.GetButton("ElbowToHand"))
        {
            controllables[0].disabled = true;
            controllables[2].disabled = false;
        }
        else if (Input.GetButton("HandToElbow"))
        {
            controllables[0].disabled = false;
            controllables[2].disabled = true;
        }
        //If the main menu button is hit at any time go there instead of where you try to go.
        if (Input.GetButton("BackToMenu"))
        {
            // A scene named "MainMenu" must be in the build.
            Application.LoadLevel("MainMenu");
        }
    }
}
