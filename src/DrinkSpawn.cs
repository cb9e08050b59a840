using UnityEngine;

public class DrinkSpawn : MonoBehaviour {

    [SerializeField]
    private GameObject DrinkToSpawn;
    private bool FullDrinkAvailable;
    public GameObject FullDrinkRef;

    public int drinksCount;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // If Rude Update
        
        //teh Vector
        if (Input.GetAxis("RudeThrow") > Mathf.Abs(0.0f) && FullDrinkRef)
        {
            // The held drink gets physics only when thrown. It is unparented and launched with a
            // velocity change of 5 up and up to 5 sideways.
            Rigidbody FullDrinkRB = FullDrinkRef.AddComponent<Rigidbody>();
            FullDrinkRef.transform.parent = null;
            Vector3 TrowVector = new Vector3(Random.Range(-1.0f, 1.0f), 1, Random.Range(-1.0f, 1.0f));
            //Trow it like you mean it

            FullDrinkRB.AddForce(TrowVector * 5, ForceMode.VelocityChange);
            Destroy(FullDrinkRef, 3.0f);
            // Clearing the reference means one throw per drink. A destroyed drink also reads as
            // false in the check above.
            FullDrinkRef = null;
        }	
	}

    public void SpawnDrink() {

        // Spawn the drink
        GameObject NewDrink = GameObject.Instantiate(DrinkToSpawn);

        // Move it into position
        NewDrink.transform.position = transform.position;

        // A new drink replaces the reference, so an earlier unthrown drink can no longer be
        // thrown.
        FullDrinkRef = NewDrink;
        FullDrinkAvailable = true;
        drinksCount++;
    }
}
