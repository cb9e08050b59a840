using UnityEngine;

/// <summary>
/// Grows the fake liquid while a liquid ball is inside the trigger and shrinks it when the ball
/// leaves.
/// </summary>
public class LiquidCounter : MonoBehaviour {
	public GlassController m_Glass;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "Liquid") {
			m_Glass.moreLiquid();
		}
	}
	
	void OnTriggerExit(Collider col){
		if(col.gameObject.tag == "Liquid") {
			m_Glass.lessLiquid();
		}
	}
}
