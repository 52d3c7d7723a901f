/*
 * Runs a match. startGame sets the first difficulty and plays an intro that locks the player,
 * lowers the rail, shows the arcs, then starts the stage and a one-second timer. The stage's row
 * event raises the difficulty twice, while addScore and the timer update the panels. stopGame
 * halts the timer and stage, fades to black and brings the menu up. resetGame reloads the scene,
 * which rebuilds all of this state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameCondition : MonoBehaviour
{
    Stage stage;
    int score;
    int timer;
    RightPannel rightPannel;
    LeftPannel leftPannel;
    Rail rail;
    [SerializeField] PlayerBehavior playerBehavior;
    Curtain Curtain;

    // Start is called before the first frame update
    void Start()
    {
        stage = GetComponent<Stage>();
        stage.rowIsDrawed += gameCondition; // Pattern observer
        rightPannel = GameObject.Find("RightPannel").GetComponent<RightPannel>();
        leftPannel = GameObject.Find("LeftPannel").GetComponent<LeftPannel>();
        rail = GameObject.Find("Rail").GetComponent<Rail>();
        playerBehavior = GameObject.Find("Player").GetComponent<PlayerBehavior>();
        Curtain = GameObject.Find("Curtain").GetComponent<Curtain>();
    }

    void gameCondition(int rows) {
        // Uses the current eachRowDraw, which each level change also alters. With startGame's 6,
        // row counts from 90 to 95 all give 15.
        int amountRows = rows / stage.eachRowDraw;

        // 15 and 31 switch to tile sets 1 and 2 with two doors, fewer rows per draw and two cubes
        // per row.
        if (amountRows == 15) {
            stage.rowsDeleted = 0;
            stage.setChoicedTiles(1);
            stage.amountDoors = 2;
            stage.doorSizeBlocks = 4;
            stage.eachRowDraw = 5;
            stage.cubesPerRow = 2;
            stage.eachRowDrawCubes = 3;
        } else if (amountRows == 31) {
            stage.rowsDeleted = 0;
            stage.setChoicedTiles(2);
            stage.amountDoors = 2;
            stage.doorSizeBlocks = 3;
            stage.eachRowDraw = 4;
            stage.cubesPerRow = 2;
            stage.eachRowDrawCubes = 2;
        }
    }

    /// <summary>
    /// Timeline: alert flash at once, rail down at 0.5 s, arcs at 1.5 s, stage moving and control
    /// back at 3.5 s. A Static body keeps the player from falling or being pushed meanwhile.
    /// </summary>
    public IEnumerator presentation() {
        playerBehavior.enableInputs(false);
        playerBehavior.stopLeftEngineAnimations();
        playerBehavior.stopRightEngineAnimations();
        playerBehavior.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        StartCoroutine(Curtain.Alert());
        yield return new WaitForSeconds(0.5f);
        rail.callMoveDown();
        yield return new WaitForSeconds(1.0f);
        rail.showElectricArcs();
        yield return new WaitForSeconds(2.0f);
        leftPannel.startBlink();
        rightPannel.startBlink();
        stage.startMove();
        playerBehavior.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        playerBehavior.enableInputs(true);
        // Arrow flags may still be set from before input was switched off. Clearing them lets
        // engine effects start on the next press.
        playerBehavior.resetPressed();
        InvokeRepeating("Timer", 0, 1.0f);
    }

    public void resetGame() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void addScore() {
        // Each call is worth 20 points; Timer adds 1 per second on top.
        score += 20; 
        rightPannel.updateNumbers(score.ToString());
    }
    
    void Timer() {
        score += 1; 
        rightPannel.updateNumbers(score.ToString());
        
        timer += 1;
        leftPannel.updateTime(timer);
    }

    /// <summary>
    /// StartCoroutine runs presentation up to its first wait before the settings below are applied.
    /// The stage starts moving only at 3.5 s, so they are in place by then.
    /// </summary>
    public void startGame() {
        StartCoroutine("presentation");
        stage.setChoicedTiles(0);
        stage.amountDoors = 4;
        stage.doorSizeBlocks = 4;
        stage.eachRowDraw = 6;
        stage.cubesPerRow = 1;
        stage.eachRowDrawCubes = 3;
    }

    public void stopGame() {
        CancelInvoke("Timer");
        stage.stopMove();
        // The two-second delay keeps the player in the scene during the start of the fade.
        Invoke("destroyPlayer", 2.0f);
        StartCoroutine(Curtain.GameOver());
        rail.callShowMenu();
    }

    void destroyPlayer () {
        Destroy(GameObject.Find("Player"));
    }
}
