/*
 * Moves this object and plays its sparks. callMoveDown lowers it into place and shakes the camera;
 * callShowMenu lowers it further while its two panel children hold still; closeMenu lowers
 * everything and then reloads the scene. The first two run on InvokeRepeating, cancelled from
 * inside the repeated method once a local y bound is crossed. closeMenu is a coroutine loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rail : MonoBehaviour
{
    ParticleSystem LeftCoilSparks;
    ParticleSystem RightCoilSparks;
    MainCamera MainCamera;
    ElectricThings ElectricThings;
    GameObject leftPannel, rightPannel;

    ParticleSystem leftPannelSparks;
    ParticleSystem rightPannelSparks;
    ParticleSystem leftSparksCenterPannel;
    ParticleSystem rightSparksCenterPannel;

    // Start is called before the first frame update
    void Start()
    {
        leftSparksCenterPannel = GameObject.Find("LeftSparksCenterPannel").GetComponent<ParticleSystem>();
        rightSparksCenterPannel = GameObject.Find("RightSparksCenterPannel").GetComponent<ParticleSystem>();

        leftPannelSparks = GameObject.Find("LeftPannelSparks").GetComponent<ParticleSystem>();
        rightPannelSparks = GameObject.Find("RightPannelSparks").GetComponent<ParticleSystem>();

        LeftCoilSparks = GameObject.Find("LeftCoilSparks").GetComponent<ParticleSystem>();
        RightCoilSparks = GameObject.Find("RightCoilSparks").GetComponent<ParticleSystem>();

        MainCamera = GameObject.Find("MainCamera").GetComponent<MainCamera>();
        ElectricThings = GameObject.Find("ElectricThings").GetComponent<ElectricThings>();

        // Looked up by child index, so the hierarchy must keep the left panel as the fourth child
        // and the right panel as the third.
        leftPannel = transform.GetChild(3).gameObject;
        rightPannel = transform.GetChild(2).gameObject;
    }

    void playSparksCoils() {
        LeftCoilSparks.Play();
        RightCoilSparks.Play();
    } 
    
    void stopSparksCoils() {
        LeftCoilSparks.Stop();
        RightCoilSparks.Stop();
    }

    void playSparksCenter() {
        leftSparksCenterPannel.Play();
        rightSparksCenterPannel.Play();
    }

    void stopSparksCenter() {
        leftSparksCenterPannel.Stop();
        rightSparksCenterPannel.Stop();
    }
    
    void playSparksSides() {
        leftPannelSparks.Play();
        rightPannelSparks.Play();
    }

    void stopSparksSides() {
        leftPannelSparks.Stop();
        rightPannelSparks.Stop();
    }

    public void callShowMenu() {
        playSparksCoils();
        playSparksCenter();
        ElectricThings.shutDownElectricArc();

        InvokeRepeating("showMenu", 0.0f, 0.003f);
    }

    public void showMenu() {
        // The rail drops 0.5, and each panel is then pushed 0.5 up in world space. Because they
        // are children, they end where they started.
        transform.position += new Vector3(0, -0.5f, 0); 
        leftPannel.transform.position -= new Vector3(0, -0.5f, 0); 
        rightPannel.transform.position -= new Vector3(0, -0.5f, 0); 

        if (transform.localPosition.y < -829) {
            CancelInvoke("showMenu");
            stopSparksCenter();
        }
    }

    public IEnumerator closeMenu() {
        playSparksCenter();
        playSparksSides();

        Vector3 pos = new Vector3(0.0f, -0.5f, 0.0f);
        // Panels get no correction here, so they go down with the rail until local y passes -1735.
        // The scene reload that follows starts a fresh game.
        while (transform.localPosition.y > -1735) {
            transform.position += pos; 
            yield return new WaitForSecondsRealtime(0.0003f);
        }

        stopSparksCenter();
        stopSparksSides();
        GameObject.Find("Stage").GetComponent<GameCondition>().resetGame();
    }

    public void callMoveDown() {
        playSparksCoils();

        InvokeRepeating("moveDown", 0.0f, 0.003f);
    }

    public void moveDown() {
        transform.position += new Vector3(0, -0.5f, 0);

        // Stops once local y goes below 0, and the camera shake marks the landing.
        if (transform.localPosition.y < 0) {
            stopSparksCoils();
            StartCoroutine(MainCamera.shake());
            CancelInvoke("moveDown");
            // terminate it
        }
    }

    public void showElectricArcs() {
        StartCoroutine(ElectricThings.showElectricArcs());
    }
}
