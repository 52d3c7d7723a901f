using UnityEngine;
using UnityEngine.Tilemaps;

public class Display : MonoBehaviour
{

    public Tilemap tilmap;
    public Tile tile;
    //When the player hit the display, the enable tile the tilemap create the effect
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Destroying Electrocution runs its OnDestroy, which clears the trap tiles. This
            // display then removes itself, so this happens once.
            Destroy(GameObject.Find("Electrocution"));
            tilmap.SetTile(new Vector3Int(22, 3, 0), tile);
            Destroy(gameObject);
        }
    }
}
