/*
 * Drives an analog clock from a running count of seconds that advances by frame time, turning it
 * into hand rotations each frame and playing a shuffled tick clip about once per second. Start
 * loads the inspector hour, minute and second fields into that count; the SetTime overloads
 * replace it later, and the getters read the parts worked out in the latest frame.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using UnityEngine.Audio;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

public class ClockController : MonoBehaviour {

    [SerializeField]
    public int m_hour;
    [SerializeField]
    public int m_minutes;
    [SerializeField]
    public int m_seconds;

    [SerializeField]
    public Transform hourhHand;
    [SerializeField]
    public Transform minuteHand;
    [SerializeField]
    public Transform secondHand;

    /// <summary>
    /// Degrees per unit on a 12-hour dial: 360/12 per hour and 360/60 per minute or second.
    /// </summary>
    private const float hoursToDegrees = 30, minutesToDegrees = 6f, secondsToDegrees = 6f;

    private string m_timeString;

    public AudioClip[] tickTock;

    private AudioSource m_audioSource;

    private TimeSpan time;

    private float theTimeInSeconds = 0;

    private float timeKeeper = 0;
    private int tickTockCount = 0;

    void Start() {
        time = new TimeSpan();
        m_audioSource = GetComponent<AudioSource>();

        SetTime();


    }

    void Update() {
        timeKeeper += Time.deltaTime;

        if (timeKeeper >= 1) {
            TickTockSound();
            // Setting this to zero drops any overshoot, so 1.02 s becomes 0 and ticks run a little
            // slower than real seconds.
            timeKeeper = 0;
        }


        ClockUpdate();
    }

    public void SetTime() {
        theTimeInSeconds = (m_hour * 60 * 60) + (m_minutes * 60) + m_seconds;
    }

    public void SetTime(int hour, int min, int sec) {
        timeKeeper = 0;
        // Zeroing the tick count makes the next tick reshuffle the clips.
        tickTockCount = 0;
        theTimeInSeconds = (hour * 60 * 60) + (min * 60) + sec;
    }

    public void SetTime(int totalSeconds) {
        theTimeInSeconds = totalSeconds;
    }

    public int GetTotalSeconds() {
        return (int)theTimeInSeconds;
    }

    /// <summary>
    /// Reads the value cached by the last ClockUpdate, so after SetTime it lags until the next
    /// frame.
    /// </summary>
    public int GetTimeSeconds() {
        return time.Seconds;
    }

    public int GetTimeMinutes() {
        return time.Minutes;
    }

    public int GetTimeHours() {
        return time.Hours;
    }

    private void ClockUpdate() {

        theTimeInSeconds = theTimeInSeconds + Time.deltaTime;
        time = TimeSpan.FromSeconds(theTimeInSeconds);

        // The format drops the day part, so past midnight the hands go round again.
        DateTime dt = DateTime.Parse(time.ToString(@"hh\:mm\:ss"));

        // Hands move in whole-unit steps: 14:07:30 turns the hour hand -420°, the same as 2
        // o'clock, and the minute hand -42°.
        hourhHand.localRotation = Quaternion.Euler(0f, 0f, dt.Hour * -hoursToDegrees);
        minuteHand.localRotation = Quaternion.Euler(0f, 0f, dt.Minute * -minutesToDegrees);
        secondHand.localRotation = Quaternion.Euler(0f, 0f, dt.Second * -secondsToDegrees);

    }

    private void TickTockSound() {

        // A fresh shuffle at the start of each pass plays every clip once per pass, in a new
        // order.
        if (tickTockCount == 0) {
            MessTheTickTockArray(tickTock);
        }

        m_audioSource.PlayOneShot(tickTock[tickTockCount]);
        tickTockCount++;

        if (tickTockCount == tickTock.Length) {
            tickTockCount = 0;
        }
    }

    static void MessTheTickTockArray(AudioClip[] TickTockArray) {
        for (int i = TickTockArray.Length - 1; i > 0; i--) {
            // The int overload excludes its upper bound, so i + 1 lets a slot keep its clip.
            int j = Random.Range(0, i + 1);
            var tmp = TickTockArray[i];
            TickTockArray[i] = TickTockArray[j];
            TickTockArray[j] = tmp;
        }
    }
}
