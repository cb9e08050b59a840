/*
 * Pours a fixed number of prefab balls into the glass, one every m_pourRate seconds, then spills
 * them back out while the glass is tipped over. Start calls pourBooze, which must run first
 * because it creates the tracking list and turns pouring on. Each frame Update advances the pour
 * timer, stops pouring once count reaches m_amountOfBoozeBalls, spills through EmptyGlass while
 * count is positive, and drops destroyed balls from the list. The found TheSwayy has its measures
 * reset whenever no tracked ball is left.
 */
using UnityEngine;
using System.Collections.Generic;
public class GlassController : MonoBehaviour {
	public Transform m_pourHeight;
	public Transform m_fakeLiquid;
	public Transform m_SpillPoint;
	public GameObject m_boozeBall;
	public 	float m_pourRate = 0.1f;
	public int m_amountOfBoozeBalls;
	private int count = 0;
	private bool shouldPour = false;
	public float m_liquidGrowthScale;
	private float m_liquidScaleY;
	private List<GameObject> keepBoozeBalls;
	float timeKeeper;
	TheSwayy sway;
	// Use this for initialization
	void Start () {
		timeKeeper = 0;
		pourBooze();
		sway = FindObjectOfType<TheSwayy>();
	}

	// Update is called once per frame
	void Update () {
		timeKeeper += Time.deltaTime;
		if(timeKeeper > m_pourRate && shouldPour) {
			Debug.Log("pouring");
			var keep = Instantiate(m_boozeBall,m_pourHeight.transform.position,Quaternion.identity);
			keepBoozeBalls.Add(keep);
			timeKeeper = 0;
			count++;
		}
		if(count >= m_amountOfBoozeBalls) {
			shouldPour = false;
		}

		if(count > 0 )
			EmptyGlass();

		// Walking backwards keeps RemoveAt from shifting an unvisited entry into the current
		// index; Unity reports destroyed objects as equal to null.
		for(int i = keepBoozeBalls.Count - 1 ; i > -1; i--) {
			if(keepBoozeBalls[i] == null) 
				keepBoozeBalls.RemoveAt(i);
		}

		// This also holds before the first ball is poured, so the measures are reset every frame
		// until then.
		if(keepBoozeBalls.Count <= 0) {
			sway.ResetMeasures();
		}
	}

	public void pourBooze() {
		keepBoozeBalls = new List<GameObject>();
		shouldPour = true;
	}

	public void moreLiquid() {
		// The scale is built from m_liquidScaleY, which starts at 0, not from the transform's own
		// scale; with a growth of 0.05, two calls give a Y scale of 0.1.
		m_liquidScaleY += m_liquidGrowthScale;
		m_fakeLiquid.localScale = new Vector3(m_fakeLiquid.localScale.x,m_liquidScaleY,m_fakeLiquid.localScale.z);
		Debug.Log(m_liquidScaleY);
	}

	public void lessLiquid() {
		m_liquidScaleY -= m_liquidGrowthScale;
		m_fakeLiquid.localScale = new Vector3(m_fakeLiquid.localScale.x,m_liquidScaleY,m_fakeLiquid.localScale.z);
		Debug.Log(m_liquidScaleY);
	}

	public void EmptyGlass(){
		Vector3 cur = transform.rotation.eulerAngles;
		
		// DeltaAngle is signed, so its size is tested: a tilt past 90 degrees either way spills.
		if(Mathf.Abs(Mathf.DeltaAngle(cur.x,0)) > 90 || Mathf.Abs(Mathf.DeltaAngle(cur.z,0)) > 90) {
			var keep = Instantiate(m_boozeBall,m_SpillPoint.transform.position,Quaternion.identity);
			keep.GetComponent<BoozeBalls>().sway = sway;
			// One ball spills per frame while tipped, and Update stops calling this once count
			// falls to 0.
			count--;
			lessLiquid();
		}
	}
}
