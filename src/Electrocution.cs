using UnityEngine;
using UnityEngine.Tilemaps;

public class Electrocution : MonoBehaviour
{

    public Tilemap tilemap;
    private PlayerBehavior player;

    /// <summary>
    /// The player is looked up once; every push uses this reference.
    /// </summary>
    void Start()
    {
        //Find any player behavior script running in the scene
        player = FindObjectOfType<PlayerBehavior>();
    }

    //When the player hit it, it electrocute him and push him away from it
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            player.electrocutePlayer();
            // Points from the trap to the player. The push is the player's current speed × 200, so
            // a player at rest gets no push.
            Vector2 direction = new Vector2(collision.transform.position.x - transform.position.x, collision.transform.position.y - transform.position.y);
            direction.Normalize();
            player.GetComponent<Rigidbody2D>().AddForce(direction * collision.GetComponent<Rigidbody2D>().velocity.magnitude * 200);
        }
    }

    //Destroying, destroy te mutha fucking tiles
    private void OnDestroy()
    {
        // Clears tiles x 11 to 14 at y 14.
        for (int i = 0; i < 4; i++)
        {
            tilemap.SetTile(new Vector3Int(i + 11, 14, 0), null);
        }
    }
}
