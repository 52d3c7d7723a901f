/*
 * Flies a craft pushed by two engine bodies. Each arrow key thrusts one engine along its own up
 * axis and starts that engine's smoke and flame only on the first frame of a press. Other scripts
 * switch input on and off. electrocutePlayer stuns for three seconds, and killPlayer drops any
 * pending stun end and detaches both engines. Staying inside a trigger counts down two ticks that
 * unlock a Space jump to free a stuck craft.
 */
using System.Collections;
using UnityEngine;

public class PlayerBehavior : MonoBehaviour {
    Rigidbody2D rbLeftEngine, rbRightEngine, rbPlayer;
    Eye eye;
    bool playerInputs = false, leftArrowIsPressed = false, rightArrowIsPressed = false;
    public ParticleSystem leftSmoke, rightSmoke, leftFlame, rightFlame;
    /// <summary>
    /// Ticks of timerForUnstuck still needed before Space works; 2 means none have run yet.
    /// </summary>
    int untilUnstuckPlayer = 2;
    public float propulsion;

    void Start() {
        rbLeftEngine = GameObject.Find("LeftEngine").GetComponent<Rigidbody2D>();
        rbRightEngine = GameObject.Find("RightEngine").GetComponent<Rigidbody2D>();
        rbPlayer = GetComponent<Rigidbody2D>();
        eye = FindObjectOfType<Eye>();
    }

    void Update() {
        if (playerInputs) {
            if (untilUnstuckPlayer == 0 && Input.GetKey(KeyCode.Space)) {
                // Jump: an upward push plus a spin, then the counter goes back to 2, so another
                // jump needs two more ticks.
                rbPlayer.AddForce(new Vector2(0 , 200f));
                rbPlayer.AddTorque(80f);
                untilUnstuckPlayer = 2;
            }
            if (Input.GetKey(KeyCode.LeftArrow)) {
                // Scaled by deltaTime so the thrust per second does not depend on frame rate.
                rbLeftEngine.AddRelativeForce(Vector2.up * propulsion * Time.deltaTime);
                if (!leftArrowIsPressed){
                    startLeftEngineAnimations();
                }
                leftArrowIsPressed = true;
            } else if (Input.GetKeyUp(KeyCode.LeftArrow)) {
                stopLeftEngineAnimations();
                leftArrowIsPressed = false;
            }
            if (Input.GetKey(KeyCode.RightArrow)) {
                rbRightEngine.AddRelativeForce(Vector2.up * propulsion * Time.deltaTime);
                if (!rightArrowIsPressed) {
                    startRightEngineAnimations();
                }
                rightArrowIsPressed = true;
            } else if (Input.GetKeyUp(KeyCode.RightArrow)) {
                stopRightEngineAnimations();
                rightArrowIsPressed = false;
            }
        }
    }

    public void resetPressed() {
        rightArrowIsPressed = false;
        leftArrowIsPressed = false;
    }

    public void stopLeftEngineAnimations() {
        leftSmoke.Stop();
        leftFlame.Stop();
    }

    public void stopRightEngineAnimations() {
        rightSmoke.Stop();
        rightFlame.Stop();
    }

    void startLeftEngineAnimations() {
        leftSmoke.Play();
        leftFlame.Play();
    }

    void startRightEngineAnimations() {
        rightSmoke.Play();
        rightFlame.Play();
    }

    public void enableInputs(bool enabled) {
        playerInputs = enabled;
    }

    public void electrocutePlayer() {
        playerInputs = false;
        StartCoroutine(ReactivateInputs());
        eye.turnOffEye();
        stopRightEngineAnimations();
        stopLeftEngineAnimations();
    }

    public IEnumerator ReactivateInputs() {
        // A stun lasts three seconds and turns input back on even if something else turned it off
        // in the meantime; only killPlayer stops it, so a dead craft stays off.
        yield return new WaitForSeconds(3.0f);
        playerInputs = true;
        eye.turnOnEye();
        resetPressed();
    }

    public void killPlayer() {
        StopAllCoroutines();
        playerInputs = false;
        StartCoroutine("DisengageEngines");
        eye.turnOffEye();
    }

    public void DisengageEngines() {
        // With both joints off, the engines are no longer held to the body.
        rbLeftEngine.GetComponent<FixedJoint2D>().enabled = false;
        rbRightEngine.GetComponent<FixedJoint2D>().enabled = false;
    }

    void OnTriggerEnter2D(Collider2D collision) {
        // The first tick runs at once and takes the counter from 2 to 1. The next, about a second
        // later, reaches 0 and unlocks the jump.
        InvokeRepeating("timerForUnstuck", 0.0f, 1 + Time.deltaTime);
    }

    void timerForUnstuck () {
        if (untilUnstuckPlayer > 0) {
            untilUnstuckPlayer -= 1;
        }
    }
        
    void OnTriggerExit2D(Collider2D collision) {
        CancelInvoke("timerForUnstuck");
        // Leaving the trigger stops the count, so the full two ticks are needed again on the next
        // entry.
        untilUnstuckPlayer = 2;
    }
}
