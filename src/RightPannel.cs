/*
 * Shows the score text and can blink its label and digits. Both texts are found by object name in
 * Start, which has to run before the other methods.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class RightPannel : MonoBehaviour
{
    TextMeshProUGUI scoreLabel;
    TextMeshProUGUI scoreNums;

    void Start()
    {
        scoreLabel = GameObject.Find("Score").GetComponent<TextMeshProUGUI>();
        scoreNums = GameObject.Find("NumbersScore").GetComponent<TextMeshProUGUI>();
    }

    //Uptade the numbers 
    public void updateNumbers(string numbers)
    {
        // The string is shown exactly as given; any formatting is done by the caller.
        scoreNums.text = numbers;
    }

    //Call the coroutine
    public void startBlink()
    {
        StartCoroutine("blink");
    }

    private IEnumerator blink()
    {
        // Same pattern as the timer blink: a 0.1 s flash, a 0.3 s gap, then seven 0.01 s steps
        // that end on a visible step.
        scoreNums.enabled = true;
        scoreLabel.enabled = true;
        yield return new WaitForSeconds(0.1f);
        scoreNums.enabled = false;
        scoreLabel.enabled = false;
        yield return new WaitForSeconds(0.3f);

        for (int cycles = 6; cycles >= 0; cycles--)
        {
            if (cycles % 2 == 0)
            {
                scoreNums.enabled = true;
                scoreLabel.enabled = true;
            }
            else
            {
                scoreNums.enabled = false;
                scoreLabel.enabled = false;

            }
            yield return new WaitForSeconds(0.01f);
        }
    }

}
