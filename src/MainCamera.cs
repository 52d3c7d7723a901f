/*
 * Shakes the camera: 10 steps of 0.05 down, then 10 back up, so it ends where it began after at
 * least 0.2 s of real time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainCamera : MonoBehaviour
{
    public IEnumerator shake() {
        int cycles = 20;
        while (cycles > 0) {
            if (cycles > 10) {
                transform.position += new Vector3(0, -0.05f, 0);
            } else {
                transform.position += new Vector3(0, 0.05f, 0);
            }

            cycles -= 1;
            yield return new WaitForSecondsRealtime(0.01f);
        }
    }
}
