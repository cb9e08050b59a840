/*
 * Counts wave, grasp and swallow successes and turns each swallow into a move of the shared clock,
 * kept between 30600 and 43200 seconds. Reaching the threshold moves the clock forward and can end
 * the game; below it, the clock moves back by each counter times its multiplier. Both paths raise
 * the drunkenness in TheDrank. A rise in the spawned drink count clears the counters and adds one
 * to numberOfDrinks.
 */
using UnityEngine;

public class TheSwayy : MonoBehaviour {
	private int m_waveKFactor;
	private int m_graspKFactor;
	private int m_swallowKFactor;

	public ClockController clocky;
	public TheDeepThroat deepJuans;
	public TheDrank drenks;

	public int m_waveMultiplier = 100;
	public int m_graspMultiplier = 100;
	public int m_swallowMultiplier = 100;

	public int successThreshold = 10;

	public UISystem datUI;
	public EndGameUI datEndGame;

	public DrinkSpawn drinkSpawn;
	private int keepDrinkCount = 0;
	// Use this for initialization
	void Start () {
		ResetMeasures();
		// The inspector value is replaced only when an EndGameUI exists in the scene.
		if(FindObjectOfType<EndGameUI>() ) {
			datEndGame = FindObjectOfType<EndGameUI>();
		}
	}

	public void ResetMeasures() {
		m_waveKFactor = 0;
		m_graspKFactor = 0;
		m_swallowKFactor = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Comparing with last frame's count means only a new spawn triggers the reset.
		if(drinkSpawn.drinksCount > keepDrinkCount ) {
			ResetMeasures();

			drenks.numberOfDrinks++;
		}
		keepDrinkCount = drinkSpawn.drinksCount;
	}

	public void WaveSuccess() {
		m_waveKFactor ++;
		Debug.Log("Wave Score: " + m_waveKFactor);
	}

	public void GraspSuccess() {
		m_graspKFactor ++;
		Debug.Log("Grasp Score: " + m_graspKFactor);

	}

	public void SwallowSuccess() {
		m_swallowKFactor++;
		Debug.Log("Swallow Score: " + m_swallowKFactor);
		// Below successThreshold, a swallow moves the clock back.
		if(m_swallowKFactor >= successThreshold) {
			IncreaseTime();
		}
		else
			DecreaseTime();
	}

	public void SwallowFailure() {
		m_swallowKFactor--;
	}

	void IncreaseTime() {
		// Random.Range with ints excludes its maximum, so from 36000 this gives 37610 to 37649.
		int temp = clocky.GetTotalSeconds() + 1600 + Random.Range(10,50);
		if(temp  >= 43200 ) {
			clocky.SetTime(43200);
			if(datEndGame != null) {
				datEndGame.TriggerEndScreen();
			}
			print("END");
		} else {
			temp = Mathf.Clamp(temp,30600,43200);
			drenks.increaseTheDrank(m_swallowKFactor * 0.1f);
			clocky.SetTime(temp);
		}
	}

	void DecreaseTime() {
		int temp  = 0;
		// With swallow 3, grasp 2, wave 0 and every multiplier at 100, 36000 becomes 36000 - 300 -
		// 200 = 35500.
		temp = clocky.GetTotalSeconds() + -m_swallowKFactor * m_swallowMultiplier +  -m_graspKFactor * m_graspMultiplier +  -m_waveKFactor * m_waveMultiplier ;
		
		temp = Mathf.Clamp(temp,30600,43200);
		drenks.increaseTheDrank(m_swallowKFactor * 0.1f);
		clocky.SetTime(temp);
	}

	void swayy() {
		print("Swayying");
		print(clocky.GetTotalSeconds());
		int temp  = 0;
		// This variant uses 12 swallows and a 3400 second jump, and passes the raw counter to
		// increaseTheDrank.
		if(m_swallowKFactor >= 12) {
			temp = clocky.GetTotalSeconds() + 3400 + Random.Range(10,50);
			if(temp  >= 43200 ) {
				clocky.SetTime(43200);
				if(datEndGame != null) {
					datEndGame.TriggerEndScreen();
				}
				print("END");
			} else {
				temp = Mathf.Clamp(temp,30600,43200);
				drenks.increaseTheDrank(m_swallowKFactor);
				clocky.SetTime(temp);
			}
		} else {
			temp = clocky.GetTotalSeconds() + -m_swallowKFactor * m_swallowMultiplier +  -m_graspKFactor * m_graspMultiplier +  -m_waveKFactor * m_waveMultiplier ;
		
			temp = Mathf.Clamp(temp,30600,43200);
			drenks.increaseTheDrank(m_swallowKFactor);
			clocky.SetTime(temp);
		}
	}
}
