/*
 * Each frame, every ClockKeeper entry's time is turned into seconds and compared with the clock,
 * so a matching entry starts the train once. An entry is armed again when the clock goes back
 * before its time.
 */
using UnityEngine;
public class ScheduleController : MonoBehaviour {
	public enum BarEventType{
		Train
	}
	
	public TrainController m_trainController;
	public ClockController m_clocky;
	[System.Serializable]
	public class ClockKeeper{
		public BarEventType m_barEventType;
		public int m_hour;
		public int m_minute;
		public int m_second;
		public bool happened = false;
		}
	public ClockKeeper[] m_clockKeeper;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
			foreach(ClockKeeper x in m_clockKeeper) {
				// For example, 9:30:00 gives 9*3600 + 30*60 + 0 = 34200.
				int total =  x.m_hour * 60 * 60 + x.m_minute * 60 + x.m_second;
				if(total == m_clocky.GetTotalSeconds() && !x.happened) {
					// Train is passed whatever the entry's m_barEventType holds.
					makeBarEventHappen(BarEventType.Train);
					x.happened = true;
				}

				// This clears the flag only after the clock moves back before the entry's time.
				if(m_clocky.GetTotalSeconds() < total && x.happened)
					x.happened = false;
			}
	}

	private void makeBarEventHappen(BarEventType barEvent) {
		switch(barEvent) {
		case BarEventType.Train:
			m_trainController.MakeTrainKGo();
			break;
		default:
			break;
		}
	}
}
