using UnityEngine;

/// <summary>
/// Scrolls the material's main texture sideways at animationRate units per second.
/// </summary>
public class ScrollMe : MonoBehaviour {
	public Material toScroll;
	private float offset = 0f;
	public float animationRate = 10;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The offset grows without bound; the value keeps rising the longer the scene runs.
		offset += Time.deltaTime * animationRate;
		toScroll.SetTextureOffset("_MainTex",new Vector2(offset,0f));
	}
}
