/*
 * Play-again button. It pulses the PlayAgain text; a click disables it, slides it down and then
 * starts the rail's closing move, which reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class resetGame : MonoBehaviour {
    TextMeshProUGUI text;
    Button button;

    public void RestartMyGame() {
        // Disabled first so that a second click cannot start a second slide.
        button.interactable = false;
        StartCoroutine("pressedDown");
    }

    void Start () {
        button = GetComponent<Button>();
        text = GameObject.Find("PlayAgain").GetComponent<TextMeshProUGUI>();
        StartCoroutine("emergeFade");
    }

    IEnumerator emergeFade() {
        // As a Color this is 1/255 per RGB channel with no alpha change. Fifty steps dim white to
        // about 0.80 and fifty more bring it back, a cycle every three seconds.
        Color32 c = new Color32(1,1,1,0);

        while (true) {
            int cycles = 50;
            while (cycles > 0) {
                text.color -= c;
                yield return new WaitForSeconds(0.03f); 
                cycles--;
            }

            cycles = 50;
            while (cycles > 0) {
                text.color += c;
                yield return new WaitForSeconds(0.03f); 
                cycles--;
            }
        }
    }

    IEnumerator pressedDown() {
        while (transform.localPosition.y > -7.49) {
            transform.localPosition -= new Vector3(0, 0.03f, 0);

            yield return new WaitForSeconds(0.005f);
        }

        StartCoroutine(GameObject.Find("Rail").GetComponent<Rail>().closeMenu());
    }
}
