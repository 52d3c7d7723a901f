/*
 * Trigger that makes the player fall: it pushes the player and both engines upward, kills the
 * player, disengages the engines and stops the game.
 */
using UnityEngine;

public class FallingDown : MonoBehaviour
{
    //The player hit the laser, it made a boom	
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Vector2 direction = Vector2.up;
            // The push scales with the player's current speed, times 200, so a player at rest gets
            // no push at all.
            float forceMag = collision.GetComponent<Rigidbody2D>().velocity.magnitude * 200;
            collision.GetComponent<Rigidbody2D>().AddForce(direction * forceMag);
            collision.gameObject.GetComponent<PlayerBehavior>().killPlayer();
            collision.gameObject.GetComponent<PlayerBehavior>().DisengageEngines();
            GameObject.Find("LeftEngine").GetComponent<Rigidbody2D>().AddForce(direction * forceMag);
            GameObject.Find("RightEngine").GetComponent<Rigidbody2D>().AddForce(direction * forceMag);
            FindObjectOfType<GameCondition>().stopGame();
        }
    }
}
