using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The script sits on a child of the cube object; the parent holds the MeshRenderer and does the
/// spinning.
/// </summary>
public class Cube : MonoBehaviour
{
    private GameObject cube;
    public ParticleSystem pickedUP;
    public GameObject canvas;
    //"+20" text
    public TextMeshProUGUI plus20;
    public List<Material> materials;

    private void Start()
    {
        //because the script is on hijo
        cube = transform.parent.gameObject;
        // String-named coroutines must match the method names exactly.
        StartCoroutine("changeImage");
        //bacause the scene is loading, camera is doing voodoo things, so one seconds i wait :]
        StartCoroutine("waitToPickCamera");
    }

    private void Update()
    {
        // Rotates 0.05 degrees per frame, so the spin speed follows the frame rate. The child and
        // canvas are reset afterwards so they don't inherit the spin.
        cube.transform.Rotate(0, 0.05f, 0);
        transform.rotation = Quaternion.identity;
        canvas.transform.rotation = Quaternion.identity;
    }

    //because the scene is loading, camera is doing voodoo things, so one seconds i wait :]
    private IEnumerator waitToPickCamera()
    {
        // Waits 0.5 s before using Camera.main.
        yield return new WaitForSeconds(0.5F);
        canvas.GetComponent<Canvas>().worldCamera = Camera.main;
    }


    //When the cube is picked, visual effects are called byt ParticleSystem
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A hidden mesh marks a picked cube, so a second touch before removal scores nothing.
        if (collision.gameObject.tag == "Player" && cube.GetComponent<MeshRenderer>().enabled)
        {
            //find the stage 
            GameObject.Find("Stage").GetComponent<GameCondition>().addScore();
            // The mesh is hidden rather than destroyed, so the particles and the +20 text can play
            // for the second before removal.
            cube.GetComponent<MeshRenderer>().enabled = false;
            pickedUP.Play();
            StartCoroutine("waitToDie");
        }
    }

    //Cycles the materials of the cube back and forth
    private IEnumerator changeImage()
    {
        // counter runs 0,1,2,1,0,… every 0.2 s, so materials needs at least three entries.
        int counter = 0;
        bool changeSide = true;
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            cube.GetComponent<MeshRenderer>().material = materials[counter];
            if (changeSide)
            {
                counter++;
            }
            else
            {
                counter--;
            }
            if (counter > 1)
            {
                changeSide = false;
            }
            if (counter == 0)
            {
                changeSide = true;
            }
        }
    }

    //"+20" blink effect
    private IEnumerator blink()
    {
        plus20.enabled = true;
        // Seven 0.01 s steps from 6 to 0; the last step is even, so the text ends visible.
        for (int cycles = 6; cycles >= 0; cycles--)
        {
            if (cycles % 2 == 0)
            {
                plus20.enabled = true;
            }
            else
            {
                plus20.enabled = false;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    //"+20" moveup effcet
    private IEnumerator moveUp()
    {

        // Never ends on its own; it stops when the object is destroyed in waitToDie.
        while (true)
        {
            canvas.transform.position += new Vector3(0, 0.03f, 0);
            yield return new WaitForSeconds(0.05f);
        }
    }

    //waits for the coroutines to finish, then destroy the particleSystem
    private IEnumerator waitToDie()
    {
        StartCoroutine("moveUp");
        StartCoroutine("blink");
        yield return new WaitForSeconds(1F);
        Destroy(pickedUP.gameObject);
        // Destroying the parent also destroys this child, which ends the remaining coroutines.
        Destroy(cube);
    }
}
