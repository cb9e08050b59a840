using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// State machine for the bartender. Every state change goes through SetState so the timer and faces
/// stay in step.
/// </summary>
public class Bartender : MonoBehaviour {


    public enum BartenderState {Idle, HasAttention, MakingDrink, FlippedOff }

    public ArmController ArmController;
    public FaceSwapper m_FaceSwapper;

    public List<Transform> MoveLocations;
    private Transform CurrentMoveLocation;
    private Vector3 CurrentMoveLook;


    public Transform ServeLocation;

    public DrinkSpawn DrinkSpawner;

    public BartenderState CurrentState = BartenderState.Idle;

    private float IdleTimer = 0f;
    public float IdleMoveTime = 2f;
    public float IdleResetTime = 5f;
    public float IdleDrinkTime = 3f;

    public float speed = 10;

    private int CurrentIndex = 0;

    private bool FinishedMove = false;

    private GameObject FetchObject = null;

    // Use this for initialization
    void Start() {

        CurrentIndex = 0;

        // MoveLocations must hold at least one entry here, or this index throws.
        CurrentMoveLocation = MoveLocations[CurrentIndex];
        CurrentMoveLook = Vector3.forward;

        SetState(BartenderState.Idle);
    }

    // Update is called once per frame
    void Update() {

        switch (CurrentState) {

            case BartenderState.Idle:

                // Time to move around
                transform.position = Vector3.MoveTowards(transform.position, CurrentMoveLocation.position, Time.deltaTime * speed);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(CurrentMoveLook, Vector3.up), Time.deltaTime * 360);

                // Have we made it there?
                if (Vector3.Distance(transform.position, CurrentMoveLocation.position) < 0.3f) {

                    // The random look direction is picked only once per arrival. Without this flag
                    // a new direction would be chosen every frame and she would jitter.
                    if (!FinishedMove) {
                        // Look in a random direction
                        CurrentMoveLook = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
                        FinishedMove = true;
                    }

                    // We are here. Idle a bit
                    IdleTimer += Time.deltaTime;

                    if (IdleTimer > IdleMoveTime) {
                        // Time to idle somewhere else
                        IdleTimer = 0;

                        MoveSomewhereElse();
                    }

                }
                else {
                    // We are not there yet
                    // Just wait until we are
                }
                break;

            case BartenderState.HasAttention:

                // Rotate to face the player
                Vector3 LookVector = Camera.main.transform.position - transform.position;
                // Flattening the vector keeps her upright when the camera is above or below her.
                LookVector.y = 0;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(LookVector, Vector3.up), Time.deltaTime*360);

                // Move to serve location
                transform.position = Vector3.MoveTowards(transform.position, ServeLocation.position, Time.deltaTime * speed);

                // Once we are there, wait
                if (Vector3.Distance(transform.position, ServeLocation.position) < 0.3f) {
                    // We are here. Idle but look for drink signal

                    // We are here. Idle a bit
                    IdleTimer += Time.deltaTime;

                    // After IdleResetTime at the serve spot with no order, she gives up and
                    // wanders off.
                    if (IdleTimer > IdleResetTime) {
                        // Time to idle somewhere else
                        IdleTimer = 0;

                        SetState(BartenderState.Idle);
                        MoveSomewhereElse();
                    }

                    // The 0.1 dead zone stops stick drift from ordering a drink.
                    if (Mathf.Abs(Input.GetAxis("FingersVertical")) > 0.1f) {
                        // We should make a drink
                        DrinkSpawner.SpawnDrink();

                        // Swap state
                        SetState(BartenderState.MakingDrink);
                        // Reset Idle Timer
                        IdleTimer = 0;
                        
                    }

                }


                break;

            // She does not move in this state; she only waits IdleDrinkTime before wandering
            // again.
            case BartenderState.MakingDrink:
                IdleTimer += Time.deltaTime;

                if (IdleTimer > IdleDrinkTime) {
                    // Time to idle somewhere else
                    SetState(BartenderState.Idle);
                    IdleTimer = 0;

                    MoveSomewhereElse();
                }

                break;

            // She walks to the serve spot like HasAttention but takes no orders, then leaves after
            // IdleResetTime.
            case BartenderState.FlippedOff:
                // We flipped she off

                // Rotate to face the player
                Vector3 LookVector2 = Camera.main.transform.position - transform.position;
                LookVector2.y = 0;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(LookVector2, Vector3.up), Time.deltaTime * 360);

                // Move to serve location
                transform.position = Vector3.MoveTowards(transform.position, ServeLocation.position, Time.deltaTime * speed);

                // Once we are there, wait
                if (Vector3.Distance(transform.position, ServeLocation.position) < 0.3f) {
                    // We are here. Idle a bit
                    IdleTimer += Time.deltaTime;

                    if (IdleTimer > IdleResetTime) {
                        // Time to idle somewhere else
                        IdleTimer = 0;

                        SetState(BartenderState.Idle);
                        MoveSomewhereElse();
                    }

                
                }

                break;
        }
    }

    /// <summary>
    /// Picks a different location than the current one, unless only one exists. The look target is
    /// aimed at it, and FinishedMove is cleared so a new random look is picked on arrival.
    /// </summary>
    private void MoveSomewhereElse() {
        // Play with random locations
        // Set a move location

        int NewIndex = Random.Range(0, MoveLocations.Count);

        // Just in case ugh
        while (NewIndex == CurrentIndex && MoveLocations.Count > 1) NewIndex = Random.Range(0, MoveLocations.Count);

        CurrentIndex = NewIndex;

        CurrentMoveLocation = MoveLocations[CurrentIndex];

        // Start looking at the next location
        CurrentMoveLook = CurrentMoveLocation.position - transform.position;

        FinishedMove = false;
    }

    public void PlayerWaved() {

        // Is player looking at me?
        Vector3 CameraTestVector = Camera.main.transform.position - transform.position;
        Vector3 ForwardVector = transform.forward;

        // Ignore Y
        CameraTestVector.y = 0;
        ForwardVector.y = 0;

        // AngleBetween returns radians, so 0.7853982 means 45 degrees either side of her forward.
        float Angle= Vector3.AngleBetween(ForwardVector, CameraTestVector);

        Debug.Log("Angle: " + Angle);

        // If the angle is less than some degree, the player saw me
        if (Angle > 0.7853982f) return;

        SetState(BartenderState.HasAttention);

        // Start the Timer going for idle
        IdleTimer = 0;
    }

    /// <summary>
    /// Returns false only while she has attention. The caller keeps its pointing timer until this
    /// returns true.
    /// </summary>
    public bool PointedAt(GameObject PointingAt) {

        // If we have attention we can't fetch the drink
        if (CurrentState == BartenderState.HasAttention) return false;

        SetState(BartenderState.MakingDrink);
        FetchObject = PointingAt;

        return true;
    }

    public void SetState(BartenderState state) {

        // Setting the same state again does nothing. Callers that set a state every frame
        // therefore neither reset IdleTimer nor reshuffle faces.
        if (state == CurrentState) return;

        IdleTimer = 0;

        CurrentState = state;

        m_FaceSwapper.SetState(state);
        
    }
}
