using UnityEngine;

public class TheDeepThroat : MonoBehaviour {
	public TheSwayy sway;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any liquid ball that reaches the throat trigger counts as a swallow.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "Liquid") {
			sway.SwallowSuccess();
		}
	}
}
