using UnityEngine;

/// <summary>
/// Shakes the camera around its resting local position, as far as the given power, for the given
/// seconds of game time. A new shake replaces the running one.
/// </summary>
public class CameraShake : MonoBehaviour {

    private Vector3 restPosition;

    private float shakePower = 0f;

    private float shakeTimeLeft = 0f;

    // Use this for initialization
    void Start() {
        restPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update() {
        if (shakeTimeLeft <= 0) return;

        shakeTimeLeft -= Time.deltaTime;

        if (shakeTimeLeft > 0) {
            // A random direction in the camera's plane, a random distance up to the power
            Vector3 offset = Quaternion.Euler(0, 0, Random.Range(0f, 360f)) * Vector3.up * Random.Range(0f, shakePower);
            transform.localPosition = restPosition + offset;
        }
        else {
            StopShake();
        }
    }

    public void ShakeCamera(float power, float duration) {
        shakePower = power;
        shakeTimeLeft = duration;
    }

    public void StopShake() {
        shakeTimeLeft = 0;
        transform.localPosition = restPosition;
    }
}
