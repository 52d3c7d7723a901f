/*
 * Sprite whose colour the player and claw scripts set to white or black; each frame it clears its
 * world rotation so it stays upright while its parent tilts.
 */
using UnityEngine;

public class Eye : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        transform.rotation = Quaternion.identity;
    }

    public void turnOffEye() {
        GetComponent<SpriteRenderer>().color = Color.black;
    }

    public void turnOnEye() {
        GetComponent<SpriteRenderer>().color = Color.white;
    }
}
