/*
 * When the player enters this trigger, the game starts and the trigger destroys itself, so it
 * fires only once.
 */
using UnityEngine;

public class StartMoveStage : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            FindObjectOfType<GameCondition>().startGame();
            Destroy(gameObject);
        }
    }

}
