/*
 * Plays a fixed scripted claw sequence from a queue of step codes, drained by one coroutine. Each
 * step either moves the claw sideways, lowers or raises the chain, or toggles the hand sprite and
 * fires scene events at set toggle counts. A move clears canMove and runs its own coroutine, and
 * the draining loop takes no further code until that coroutine sets canMove again. Toggles leave
 * canMove alone, so they follow each other every 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClawAnimation : MonoBehaviour {
    public Sprite clawOpen, clawClosed;
    public float speedY;
    GameObject chain, claw, hands;
    public GameObject cube;
    /// <summary>
    /// canMove is the handshake between animationClaw and the four moving coroutines. pickBox is
    /// cleared by the first left move, so only that move stops at x 10.91.
    /// </summary>
    bool clawIsOpened = false, canMove = true, pickBox = true;
    /// <summary>
    /// Counts every toggle, open or close, so the checks in case 4 follow toggle order rather than
    /// whether the claw is open.
    /// </summary>
    int timesClawOpened = 0;
    List <GameObject> chains;
    Queue <int> stateMachine;

    void Start() {
        chain = GameObject.Find("Chain");
        claw = GameObject.Find("Claw");
        hands = GameObject.Find("Hand");

        chains = new List<GameObject>();
        stateMachine = new Queue<int>();

        // Codes: 0 up, 1 down, 2 left, 3 right, 4 toggle. Traced: up, right, down, open (player
        // released), up, close (inputs on), left to 10.91, open, down, close (cube spawned), up,
        // left to 7.94.
        stateMachine.Enqueue(0);
        stateMachine.Enqueue(3);
        stateMachine.Enqueue(1);
        stateMachine.Enqueue(4);
        stateMachine.Enqueue(0);
        stateMachine.Enqueue(4);
        stateMachine.Enqueue(2);
        stateMachine.Enqueue(4);
        stateMachine.Enqueue(1);
        stateMachine.Enqueue(4);
        stateMachine.Enqueue(0);
        stateMachine.Enqueue(2);

        
        // chains[0] is Chain1 and chains[3] is Chain4. movingDown reveals segments from the end of
        // the list and movingUp hides them from the start.
        for (int i = 1; i <= 4; i++) {
            chains.Add(GameObject.Find("Chain" + i));
        }

        StartCoroutine("animationClaw");
    }

    IEnumerator animationClaw() {
        while (stateMachine.Count > 0) {
            // While a move runs, this keeps polling every 0.1 s without dequeuing. The loop ends
            // as soon as the last code is taken, so the final left move finishes on its own
            // coroutine.
            if (canMove) {
                int state = stateMachine.Dequeue(); 
                switch (state) {
                case 0:
                    moveUp();
                    break;
                case 1:
                    moveDown();
                    break;
                case 2:
                    moveLeft();
                    break;
                case 3:
                    moveRight();
                    break;
                case 4:
                    toggleClaw();
                    GameObject player = GameObject.Find("Player");

                    // First toggle (open): the player moves under Stage and gets gravity, the claw
                    // hitbox turns solid and both engines get gravity, so the craft drops free.
                    if (timesClawOpened == 0) {
                        player.transform.parent = GameObject.Find("Stage").transform;
                        player.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
                        
                        GameObject.Find("ClawHitbox").GetComponent<CapsuleCollider2D>().isTrigger = false;
                        GameObject.Find("LeftEngine").GetComponent<Rigidbody2D>().gravityScale = 0.3f;
                        GameObject.Find("RightEngine").GetComponent<Rigidbody2D>().gravityScale = 0.3f;
                    } else if (timesClawOpened == 1) {
                        // Second toggle (close): control goes back to the player, and the eye
                        // lights.
                        player.GetComponent<PlayerBehavior>().enableInputs(true);
                        player.GetComponent<PlayerBehavior>().resetPressed();
                        FindObjectOfType<Eye>().turnOnEye();
                    } else if (timesClawOpened == 3) {
                        // Fourth toggle (close): a cube is created at a fixed point as a child of
                        // Hand, so it follows that object on the last two moves.
                        Instantiate(cube, new Vector3(10.51f, 3.57f, -0.2f), Quaternion.identity).transform.parent = GameObject.Find("Hand").transform;
                    }
                    timesClawOpened++;
                    break;
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    void toggleClaw() {
        if (clawIsOpened) {
            hands.GetComponent<SpriteRenderer>().sprite = clawClosed;  
            clawIsOpened = false;
            return;
        }

        hands.GetComponent<SpriteRenderer>().sprite = clawOpen;  
        clawIsOpened = true;
    }

    void moveRight() {
        canMove = false;
        StartCoroutine("movingRight");
    }

    void moveLeft() {
        canMove = false;
        StartCoroutine("movingLeft");
    }

    void moveUp() {
        canMove = false;
        StartCoroutine("movingUp");
    }

    void moveDown() {
        canMove = false;
        StartCoroutine("movingDown");
    }

    IEnumerator movingLeft() {
        while (true) {
            // After pickBox is cleared, only the 7.94 bound below applies to later left moves.
            if (pickBox && claw.transform.position.x < 10.91) {
                StopCoroutine("movingLeft");
                canMove = true;
                pickBox = false;
            }

            if (claw.transform.position.x < 7.94) {
                StopCoroutine("movingLeft");
                canMove = true;
            }

            claw.transform.position += new Vector3(-0.1f, 0, 0);
            // Each 0.1 step waits speedY seconds of real time, so speedY sets the speed of all
            // four moves regardless of Time.timeScale.
            yield return new WaitForSecondsRealtime(speedY);
        }
    }

    IEnumerator movingRight() {
        while (true) {
            if (claw.transform.position.x > 18.73) {
                StopCoroutine("movingRight");
                canMove = true;
            }

            claw.transform.position += new Vector3(0.1f, 0, 0);
            yield return new WaitForSecondsRealtime(speedY);
        }
    }

    IEnumerator movingDown() {
        float Y = 0;
        int i = 1, j = 3;

        while (true) {
            if (chain.transform.position.y < 8.5f) {
                StopCoroutine("movingDown");
                canMove = true;
            }

            // Y is the distance travelled. Each time it passes another whole unit, one more
            // segment is shown, from chains[3] toward chains[0]; j reaches -1 after four.
            if (Y > i && j >= 0) {
                chains[j].GetComponent<Renderer>().enabled = true;
                i++;
                j--;
            }

            chain.transform.position += new Vector3(0, -0.1f, 0);
            Y += 0.1f;
            yield return new WaitForSecondsRealtime(speedY);
        }
        
    }
    
    IEnumerator movingUp() {
        float Y = 0;
        int i = 1;

        while (true) {
            if (chain.transform.position.y > 13.12f) {
                StopCoroutine("movingUp");
                canMove = true;
            }
            
            // Mirror of movingDown: each whole unit climbed hides the next segment, starting at
            // chains[0].
            if (Y > i) {
                chains[i - 1].GetComponent<Renderer>().enabled = false;
                i++;
            }
            chain.transform.position += new Vector3(0, 0.1f, 0);
            Y += 0.1f;
            yield return new WaitForSecondsRealtime(speedY);
        }
    }
}
