/*
 * Fades in an end screen with a coroutine: the canvas group over about a second, then a one-second
 * pause, then the text group the same way, then another pause. Last, if this object has a clock,
 * the clock is set to 8:30.
 */
using UnityEngine;
using System.Collections;

public class EndGameUI : MonoBehaviour {

    public CanvasGroup EndGameCanvas;
    public CanvasGroup EndGameText;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void TriggerEndScreen() {
        StartCoroutine(FadeInScreen());
    }

    private IEnumerator FadeInScreen() {
        EndGameCanvas.gameObject.SetActive(true);

        float alpha;

        alpha = 0;

        while (alpha < 1) {
            EndGameCanvas.alpha = alpha;
            // Alpha rises with frame time, so each fade takes about one second at any frame rate.
            alpha += Time.deltaTime * 1.0f;
            yield return null;
        }

        yield return new WaitForSeconds(1);

        

        alpha = 0;

        while (alpha < 1) {
            EndGameText.alpha = alpha;
            alpha += Time.deltaTime * 1.0f;
                yield return null;
        }

        yield return new WaitForSeconds(1);

        // Return us to time

        if (GetComponent<ClockController>()) {
            // Jump ahead to the next day
            GetComponent<ClockController>().SetTime(8, 30, 0);
        }

    }

}
