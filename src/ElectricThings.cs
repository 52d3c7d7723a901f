using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ElectricThings : MonoBehaviour
{
    [Header("Electric arc")]
    List<GameObject> electricArcs = new();

    [Header("Timer______________________________________________________________________________________________________________________")]
    [Tooltip("Time to wait until change the collections of images")]
    public float waitTime;
    private float timer;

    //Call to Sprites that have been added in the animator
    public List<Sprite> sprites;

    void Start()
    {
        // Expects objects named "electricArc (0)" to "electricArc (21)". A missing one adds null
        // and breaks the Image lookups later.
        for (int i = 0; i < 22; i++)
        {
            //Add into the list the gameobjets 
            electricArcs.Add(GameObject.Find("electricArc (" + i + ")"));
        }
    }

    #region Make the all diferent
    //When the menu are called
    public IEnumerator showElectricArcs()
    {
        // startElectricArc loops forever and is not stopped when this coroutine ends.
        StartCoroutine("startElectricArc");
        // Two passes: show all arcs, hide them one by one 0.008 s apart, then pause 0.7 s.
        // Realtime waits keep working when timeScale is 0.
        for (int cycles = 2; cycles > 0; cycles--)
        {
            foreach (GameObject electricArc in electricArcs)
            {
                electricArc.GetComponent<Image>().enabled = true;
            }
            //Iterate thru the list of "electric arcs"
            for (int i = 0; i < electricArcs.Count; i++)
            {
                electricArcs[i].GetComponent<Image>().enabled = false;
                yield return new WaitForSecondsRealtime(0.008f);
            }
            yield return new WaitForSecondsRealtime(0.7f);
        }

        // The sequence ends with every arc visible.
        foreach (GameObject electricArc in electricArcs)
        {
            electricArc.GetComponent<Image>().enabled = true;
        }
    }
    #endregion
    /// <summary>
    /// This only hides the arcs; the sprite coroutine keeps running.
    /// </summary>
    public void shutDownElectricArc()
    {
        foreach (GameObject electricArc in electricArcs)
        {
            electricArc.GetComponent<Image>().enabled = false;
        }
    }

    //Changes the images
    public IEnumerator startElectricArc()
    {
        //Iterrate the sprites array
        int countSprites = 0;
        //I use this count to change the initial 
        //electricArc to make it appear that it is moving around the menu
        int countAnimation = 0;
        while (true)
        {
            //Threed timer
            timer += Time.deltaTime;

            // Swaps sprites every 0.06 s of scaled time.
            if (timer >= 0.06)
            {
                timer = 0;
                //Iterates the list 
                foreach (GameObject electricArc in electricArcs)
                {
                    // Every arc gets the same sprite first; then three-arc windows are overwritten
                    // with sprites 0 to 2.
                    electricArc.GetComponent<Image>().sprite = sprites[countSprites];
                }
                //colocate the same image in  46 different  objects 
                for (int i = 0; i < 3; i++)
                {
                    //It expands the range of the spirits on the menu
                    electricArcs[countAnimation + i].GetComponent<Image>().sprite = sprites[i];
                    //This makes the donuts be in the oposite sides
                    int b = 7 + countAnimation;
                    //If the sprit has finished, we reset it
                    if (b > 19)
                    {
                        // countAnimation is 0 to 18, so b runs from 7 to 25 and wraps to 1 to 6
                        // above 19. b + i is at most 21, the last arc.
                        b = b - 19;
                    }
                    electricArcs[b + i].GetComponent<Image>().sprite = sprites[i];
                    int c = 7 + countAnimation;
                    //If the sprit has finished, we reset it
                    if (c > 19)
                    {
                        c = c - 19;
                    }
                    electricArcs[c + i].GetComponent<Image>().sprite = sprites[i];
                }
                //Animation looping and other things
                if (++countSprites % 3 == 0)
                {
                    countSprites = 0;
                }
                // countAnimation cycles 0 to 18, which keeps countAnimation + i at 20 or below.
                if (++countAnimation % 19 == 0)
                {
                    countAnimation = 0;
                }
            }
            // One timer check per frame.
            yield return null;
        }
    }
}
