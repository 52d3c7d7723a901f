/*
 * Drives a sprite used as a fade layer. It fades out at startup, and other scripts run GameOver to
 * fade to black or Alert to flash red. All three change alpha by 0.005 per wait and switch the
 * renderer on or off around the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Curtain : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("FadeStart");
    }

    /// <summary>
    /// Starting from alpha 1, this takes 200 steps of at least 0.01 s each, about two seconds,
    /// before the sprite is hidden.
    /// </summary>
    IEnumerator FadeStart() {
        yield return new WaitForSeconds(0.5f);
        Color c = GetComponent<SpriteRenderer>().color;
        while (c.a > 0) {
            c.a -= 0.005f;
            GetComponent<SpriteRenderer>().color = c;           
            yield return new WaitForSeconds(0.01f);
        }
        GetComponent<SpriteRenderer>().enabled = false;       
    }

    /// <summary>
    /// Ends opaque black with the renderer left on, so the scene stays covered.
    /// </summary>
    public IEnumerator GameOver() {
        GetComponent<SpriteRenderer>().color = Color.black;
        Color c = GetComponent<SpriteRenderer>().color;
        c.a = 0;
        GetComponent<SpriteRenderer>().enabled = true;       
        GetComponent<SpriteRenderer>().color = c;
        while (c.a < 1) {
            c.a += 0.005f;
            GetComponent<SpriteRenderer>().color = c;           
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Rises to 0.3 alpha in 60 steps, falls back to 0, then hides the sprite.
    /// </summary>
    public IEnumerator Alert() {
        GetComponent<SpriteRenderer>().enabled = true;       
        GetComponent<SpriteRenderer>().color = Color.red;
        Color c = GetComponent<SpriteRenderer>().color;
        c.a = 0;
        GetComponent<SpriteRenderer>().color = c;
        while (c.a < 0.3f) {
            c.a += 0.005f;
            GetComponent<SpriteRenderer>().color = c;           
            yield return new WaitForSeconds(0.004f);
        }
        while (c.a > 0) {
            c.a -= 0.005f;
            GetComponent<SpriteRenderer>().color = c;           
            yield return new WaitForSeconds(0.004f);
        }
        GetComponent<SpriteRenderer>().enabled = false;       
    }
}
