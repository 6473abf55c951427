/*
 * Counts down from 121 seconds and writes minutes:seconds to timerText each frame, truncating both
 * parts; 75.4 seconds left shows 1:15, and 65 shows 1:5. At zero or below it shows the boss
 * message and returns false.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerRe : MonoBehaviour
{
    private float startingTime = 121f;
    private float currentTime;
    public Text timerText;

    void Start()
    {
        currentTime = startingTime;
    }

    public bool Update()
    {  
            currentTime -= 1 * Time.deltaTime;
            string minuteString = ((int)currentTime / 60).ToString();
            string secondString = ((int)currentTime % 60).ToString();
            timerText.text = minuteString + ":" + secondString;

            if (currentTime <= 0)
            {
                timerText.text = "A boss is appeared";
                return false;
            }
            return true;
    }
}
