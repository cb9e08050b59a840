/*
 * Shows a bartender face texture picked at random from those tagged for the current state.
 * SetState rebuilds the candidate list and shows one at once; Update then switches to another
 * random candidate, possibly the same one, once that entry's display time has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FaceSwapper : MonoBehaviour {

    [Serializable]
    public class SpriteInfo {
        public Texture TheSprite;
        public Bartender.BartenderState ShowWhen;
        public float HowLong = 5f;
    }

    public List<SpriteInfo> SpriteData;

    public List<SpriteInfo> AvailableOptions;

    public SpriteInfo currentlyShowing;

    public SpriteRenderer renderMan;

    public MeshRenderer MeshRenderer;


    public float TimeShown;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    

        float HowLong = currentlyShowing != null ? currentlyShowing.HowLong : 0f;
        // A zero or negative display time falls back to 5 seconds.
        if (HowLong <= 0f) HowLong = 5f;

        if (currentlyShowing != null && Time.time > TimeShown+HowLong) {
            // Should swap
            ShowFace();
        }
	
	}

    private void ShowFace() {
        // With no candidates, the old face and timestamp stay, so Update calls this every frame
        // and it returns here.
        if (AvailableOptions.Count == 0) return;

        // Select a random new sprite

        currentlyShowing = AvailableOptions[UnityEngine.Random.Range(0, AvailableOptions.Count)];

        MeshRenderer.materials[0].SetTexture("_MainTex", currentlyShowing.TheSprite);

        // Track the time shown
        TimeShown = Time.time;
    }

    public void SetState(Bartender.BartenderState state)
    {
        AvailableOptions.Clear();

        foreach (SpriteInfo SI in SpriteData) {
            if (SI.ShowWhen == state) {
                AvailableOptions.Add(SI);
            }
        }

        ShowFace();
    }
}
