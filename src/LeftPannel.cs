/*
 * Shows elapsed time as mm:ss in a text field and can blink its label and digits. Start finds both
 * texts by object name, so updateTime and startBlink need Start to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class LeftPannel : MonoBehaviour
{
    TextMeshProUGUI timeLabel;
    TextMeshProUGUI timeNums;

    void Start()
    {
        timeLabel = GameObject.Find("Timer").GetComponent<TextMeshProUGUI>();
        timeNums = GameObject.Find("NumbersTimer").GetComponent<TextMeshProUGUI>();
    }

    //Take the value from the Gameconidion and clculate the time
    public void updateTime(int nums)
    {
        // Whole minutes and leftover seconds are split out and each is padded to two digits: 125
        // gives "02:05". Minutes are not capped, so 6000 gives "100:00".
        int partToSeconds = nums % 60;
        int partToMinutes = nums / 60;
        string _seconds;
        string _minutes;

        if (partToMinutes < 10)
        {
            _minutes = "0" + partToMinutes;
        }
        else
        {
            _minutes = partToMinutes.ToString();
        }

        if (partToSeconds < 10)
        {
            _seconds = "0" + partToSeconds;
        }
        else
        {
            _seconds = partToSeconds.ToString();
        }

        timeNums.text = _minutes + ":" + _seconds;
    }

    //Call the coroutine
    public void startBlink()
    {
        StartCoroutine("blink");
    }

    //Blinks the time
    private IEnumerator blink()
    {
        // Shown for 0.1 s, hidden for 0.3 s, then seven quick steps that show on even counts, so
        // the last step (cycles 0) leaves both texts visible.
        timeLabel.enabled = true;
        timeNums.enabled = true;
        yield return new WaitForSeconds(0.1f);
        timeLabel.enabled = false;
        timeNums.enabled = false;
        yield return new WaitForSeconds(0.3f);

        for (int cycles = 6; cycles >= 0; cycles--)
        {
            if (cycles % 2 == 0)
            {
                timeLabel.enabled = true;
                timeNums.enabled = true;
            }
            else
            {
                timeLabel.enabled = false;
                timeNums.enabled = false;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }
}
