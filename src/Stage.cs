/*
 * Scrolls the stage downward on a timer. Each time it falls one tile row, it draws a new row 17
 * rows up and clears the row that dropped below. The new row holds walls, floor with door gaps,
 * scaffolds, background and cubes. startMove and stopMove start and stop the repeating moveDown;
 * Start must run before them because it wires both events and finds the Details object. iMovedDown
 * fires on every step and rowIsDrawed after each row swap, so Details follows the stage until it
 * is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// this class is for draw the terrain for each Stage and make the
/// move to the other stage, stimilating the process of falling down
/// </summary>
public class Stage : MonoBehaviour
{
    #region Drawing

    [Header("Tilemaps")]
    public List<Tilemap> listTilemaps;
    [Header("Tiles for draw obstacles")]
    public List<Tile> tilesList;
    public Tile blackTile;
    public Tile queTalAndamios;
    public List<Tile> column;
    public Tile columnGrill;
    /// <summary>
    /// Index into tilesList for the floor tile, set through setChoicedTiles.
    /// </summary>
    private int choicedTiles;
    /// <summary>
    /// Seconds between moveDown calls; each call moves 0.01 units, so with 0.01 one tile row passes
    /// in about a second.
    /// </summary>
    public float speedStage;
    public int amountDoors;
    /// <summary>
    /// Width of each floor gap in tiles: a door at column d leaves columns d to d+doorSizeBlocks-1
    /// empty.
    /// </summary>
    public int doorSizeBlocks;
    /// <summary>
    /// Floor, doors, cubes and scaffolds are drawn only on rows where rowsDeleted is a multiple of
    /// this; other rows get edge columns, black and background only.
    /// </summary>
    public int eachRowDraw;


    [Header("Cube things")]
    public GameObject cube;
    public int cubesPerRow;
    /// <summary>
    /// Among floor rows, cubes appear only when rowsDeleted/eachRowDraw is a multiple of this: with
    /// eachRowDraw 4 and this 2, row 8 gets cubes and row 4 does not.
    /// </summary>
    public int eachRowDrawCubes;
    private GameObject details;
    //Number of rows deleted for draw new rows
    public int rowsDeleted;
    /// <summary>
    /// Rows scrolled past so far; rowsDeleted rises with it, so the two keep whatever gap they
    /// started with.
    /// </summary>
    private int rowsDrawed;

    //Set a value to the tileslist
    public void setChoicedTiles(int choicedTile)
    {
        choicedTiles = choicedTile;
    }

    private void Start()
    {
        // Both events start with empty delegates, so raising them never needs a null check, even
        // after these handlers unsubscribe.
        rowIsDrawed+= deleteDetails;
        iMovedDown += moveDetailsDown;
        //Rotate -90 degrees, so the column will be draw from Down to Top
        column[0].transform = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, -90), Vector3.one);
        column[1].transform = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, -90), Vector3.one);
        details = GameObject.Find("Details");
    }
    private void moveDetailsDown()
    {
        details.transform.position += new Vector3(0, -0.01f, 0);
    }

    public void startMove()
    {
        InvokeRepeating("moveDown", 0, speedStage);
    }
    public void stopMove()
    {
        CancelInvoke("moveDown");
    }

    //Reserva un evento
    public event System.Action<int> rowIsDrawed=delegate { };
    //Reserva un evento sin necesidad de peligro
    public event System.Action iMovedDown=delegate { };
    /// <summary>
    /// On the tenth row swap (rows 10), Details is destroyed and both handlers unsubscribe, so
    /// moveDetailsDown stops running against the destroyed object.
    /// </summary>
    private void deleteDetails(int rows)
    {
        if (rows > 9)
        {
            Destroy(details);
            iMovedDown -= moveDetailsDown;
            rowIsDrawed -= deleteDetails;
        }
    }
    private void moveDown()
    {
        transform.position += new Vector3(0, -0.01f, 0);
        iMovedDown();
        
        // Fires once the stage has fallen past one more whole row: with rowsDrawed 0 that means y
        // below -1, about 101 steps of 0.01.
        if (transform.position.y < -(rowsDrawed + 1))
        {
            rowsDeleted++;
            rowsDrawed++;
            // The new row is drawn at rowsDrawed+17 before the row that just left (rowsDrawed-1)
            // is cleared from x -1 to 26 on every tilemap, which also takes out the outer
            // column[2] tiles.
            addRow();
            //Deleting Row
            foreach (Tilemap tilemap in listTilemaps)
            {
                for (int i = -1; i < 27; i++)
                {
                    tilemap.SetTile(new Vector3Int(i, rowsDrawed - 1, 0), null);
                }
            }
            // Raised after the swap, so listeners get the updated count.
            rowIsDrawed(rowsDrawed);
        }
    }


    //M=Modulo, operator for returns the rest of the division

    //Draw the terrain for each Stage
    private void addRow()
    {

        // count spaces the background tiles; it is reset after column 12 so the pattern mirrors
        // around the middle.
        int count = 0;
        List<int> doors = rngDoors();
        List<int> cubes = rngCube(doors);
        for (int i = 0; i < 26; i++)
        {
            // Columns 0 and 25 are the walls: they get the grill on floor rows and otherwise
            // column[0] on the left or column[1] on the right.
            if (i == 0 || i == 25)
            {
                if (rowsDeleted % eachRowDraw == 0)
                {
                    findTilemap("Enviroment").SetTile(new Vector3Int(i, rowsDrawed + 17, 0), columnGrill);
                }
                else
                {
                    int side = 0;
                    if (i == 25)
                    {
                        side += 1;
                    }
                    findTilemap("Enviroment").SetTile(new Vector3Int(i, rowsDrawed + 17, 0), column[side]);
                }
                if (i == 0)
                {
                    // column[2] goes one cell outside each wall, at x -1 and 26.
                    findTilemap("Enviroment").SetTile(new Vector3Int(i - 1, rowsDrawed + 17, 0), column[2]);
                }
                else
                {
                    findTilemap("Enviroment").SetTile(new Vector3Int(i + 1, rowsDrawed + 17, 0), column[2]);
                }
            }
            else
            {
                if (rowsDeleted % eachRowDraw == 0)
                {
                    bool outsideDoors = true;
                    //For draw the door
                    foreach (int door in doors)
                    {
                        // Column i lies in a door gap when door <= i < door+doorSizeBlocks.
                        if (door <= i && door + doorSizeBlocks > i)
                        {
                            outsideDoors = false;
                        }
                    }
                    if (outsideDoors)
                    {

                        findTilemap("Enviroment").SetTile(new Vector3Int(i, rowsDrawed + 17, 0), tilesList[choicedTiles]);
                    }

                //cubes
                if ((rowsDeleted/eachRowDraw) % eachRowDrawCubes == 0)
                    {
                        foreach (int cubeColumn in cubes)
                        {
                            if (i == cubeColumn)
                            {
                                // Cubes spawn in world space at the column's centre, at height 19,
                                // and are parented under a scene object found by name.
                                GameObject newCube = Instantiate(cube, new Vector3(i + 0.5f, 19, -0.2f), Quaternion.identity);
                                newCube.transform.parent = GameObject.Find("ShitThatInteraction").transform;
                            }
                        }
                    }
                findTilemap("Scaffolds").SetTile(new Vector3Int(i, rowsDrawed + 17, 0), column[3]);
                }
            }

                           //Black
            findTilemap("Black").SetTile(new Vector3Int(i, rowsDrawed + 17, 0), blackTile);
            // Background tiles land on columns 0, 4, 8, 12 and then, after the reset, on 13, 17,
            // 21, 25.
            if (count % 4 == 0)
            {
                findTilemap("Background").SetTile(new Vector3Int(i, rowsDrawed + 17, 0), queTalAndamios);
            }
            if (i == 12)
            {
                count = -1;
            }
            count++;
        }
    }

    private List<int> rngCube(List<int> doors)
    {
        int cubesLeft = cubesPerRow;
        List<int> cubesList = new();
        while (cubesLeft > 0)
        {
            // The integer Random.Range excludes its upper bound, so cube columns fall in 1 to 24,
            // never on a wall. Picks inside a door span are drawn again, and cubesPerRow 0 returns
            // an empty list.
            int rng = Random.Range(1, 25);
            bool outsideDoors = true;
            foreach (int door in doors)
            {
                for (int i = 0; i < doorSizeBlocks; i++)
                {
                    if (door + i == rng)
                    {
                        outsideDoors = false;
                    }
                }
            }
            if (outsideDoors)
            {
                cubesList.Add(rng);
                cubesLeft--;
            }
        }
        return cubesList;
    }


    //Method from find any Tilemap by its name
    private Tilemap findTilemap(string name)
    {
        // Returns the first tilemap whose name matches exactly, or null when none does.
        foreach (Tilemap tilemap in listTilemaps)
        {
            if (tilemap.name.Equals(name))
            {
                return tilemap;
            }
        }
        return null;
    }

    //RNG about the doors
    private List<int> rngDoors()
    {
        List<int> doorPositions = new();
        // A candidate that overlaps an accepted door is dropped, not redrawn, so the whole set is
        // cleared and rebuilt until exactly amountDoors fit. With amountDoors 0 the loop never
        // runs.
        while (doorPositions.Count != amountDoors)
        {
            doorPositions.Clear();
            //Generate the cordinates for be display
            for (int count = 0; count < amountDoors; count++)
            {
                // Starts run from 1 to 25-doorSizeBlocks, so a door ends by column 24 and never
                // reaches the right wall.
                int rng = Random.Range(1, 26 - doorSizeBlocks);
                bool outsideDoors = true;
                //If another door is near the new door, it erase it.
                foreach (int door in doorPositions)
                {
                    // A candidate is rejected when its start or end lies in [door,
                    // door+doorSizeBlocks], so touching spans count as overlapping. With size 3
                    // and a door at 5, a start of 8 is rejected and 9 is accepted, leaving column
                    // 8 as floor.
                    if ((door <= rng && door + doorSizeBlocks >= rng) || (door <= rng + doorSizeBlocks && door + doorSizeBlocks >= rng + doorSizeBlocks))
                    {
                        outsideDoors = false;
                    }
                }
                if (outsideDoors)
                {
                    doorPositions.Add(rng);
                }
            }
        }
        return doorPositions;
    }
    #endregion

}
