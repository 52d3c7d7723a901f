/*
 * Drives the main run and checks its rules from outside. It covers the start trigger's
 * presentation and the score and timer, which tick once per second. It also checks the tiles that
 * the Stage redraws as rows are crossed, where cubes spawn, the level settings that change with
 * distance, and cube pickup. Tile state is read row by row through Play.Row, where index i holds x
 * = i - 1. Stage progress is read from its public fields such as rowsDeleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests {
    static readonly string[] Maps = { "Enviroment", "Scaffolds", "Black", "Background" };

    static bool Shown(string name) => Play.Get<TextMeshProUGUI>(name).enabled;
    /// <summary>
    /// The arcs are named electricArc (0) to electricArc (21), which makes 22 in all.
    /// </summary>
    static bool Arc(int i) => Play.Get<Image>("electricArc (" + i + ")").enabled;

    [Fact]
    public void TheStartTriggerPresentsTheRun() {
        // At 0.3 s after the trigger the curtain is red (r 1, g 0) and the player is a static
        // body.
        Play.Start("wait 8", "touch StartMoveStage", "wait 0.3");
        SpriteRenderer curtain = Play.Get<SpriteRenderer>("Curtain");
        Assert.True(curtain.enabled && curtain.color.r == 1 && curtain.color.g == 0 && curtain.color.a > 0);
        Assert.Equal(RigidbodyType2D.Static, Play.Get<Rigidbody2D>("Player").bodyType);

        Play.Run("wait 0.35");
        Assert.True(Play.Get<ParticleSystem>("LeftCoilSparks").isPlaying && Play.Get<ParticleSystem>("RightCoilSparks").isPlaying);
        // The rail is still dropping at 0.65 s and has settled just below zero by 1.0 s, by which
        // time the coil sparks have stopped.
        Assert.InRange(GameObject.Find("Rail").transform.localPosition.y, 0, 9);

        Play.Run("wait 0.35");
        Assert.InRange(GameObject.Find("Rail").transform.localPosition.y, -0.5f, 0);
        Assert.False(Play.Get<ParticleSystem>("LeftCoilSparks").isPlaying || Play.Get<ParticleSystem>("RightCoilSparks").isPlaying);
        Assert.True(GameObject.Find("MainCamera").transform.position.y < 7.9f);

        Play.Run("wait 0.8");
        Assert.Equal(8, GameObject.Find("MainCamera").transform.position.y, 3);
        // At 1.8 s arc 21 is already on while arc 0 is still off. By 4.35 s all 22 arcs are on.
        Assert.True(!Arc(0) && Arc(21));

        Play.Run("wait 1.95");
        // The HUD texts are still hidden at 3.75 s and all four show by 4.35 s.
        Assert.False(Shown("Score") || Shown("NumbersScore") || Shown("Timer") || Shown("NumbersTimer"));

        Play.Run("wait 0.6");
        Assert.True(Enumerable.Range(0, 22).All(Arc));
        Assert.True(Shown("Score") && Shown("NumbersScore") && Shown("Timer") && Shown("NumbersTimer"));
        Assert.False(curtain.enabled);
        Assert.Equal(RigidbodyType2D.Dynamic, Play.Get<Rigidbody2D>("Player").bodyType);
        Assert.True(GameObject.Find("Stage").transform.position.y < 0);
        var sprites = new HashSet<string>();
        // Ten samples are taken 0.02 s apart, keeping the third line of each show output. Two or
        // more distinct lines means the arc's appearance changes during the run.
        for (int i = 0; i < 10; i++) sprites.Add(Play.Run("wait 0.02", "show electricArc (10)").Split('\n')[2]);
        Assert.True(sprites.Count > 1);
        // The trigger object is removed, so the run can only be started once.
        Assert.Contains("no object named StartMoveStage", Play.Run("touch StartMoveStage"));
    }

    [Fact]
    public void EachSecondOfTheRunAddsAPointAndASecond() {
        // 8.6 s after the trigger gives 6 rather than 8, so counting does not begin at the trigger
        // itself.
        Play.Start("wait 8", "touch StartMoveStage", "wait 8.6");
        Assert.Equal("6", Play.Get<TextMeshProUGUI>("NumbersScore").text);
        Assert.Equal("00:06", Play.Get<TextMeshProUGUI>("NumbersTimer").text);
    }

    [Fact]
    public void TimeShowsAsMinutesAndSecondsWithNoCapOnMinutes() {
        Play.Start("wait 0.1");
        // 125 s gives 2 minutes and 5 seconds, shown as "02:05". 6000 s gives "100:00", so minutes
        // neither wrap at 60 nor stop at two digits.
        foreach (var (seconds, shown) in new[] { (9, "00:09"), (59, "00:59"), (125, "02:05"), (600, "10:00"), (6000, "100:00") }) {
            // updateTime is called directly, so the shown text depends only on the argument and
            // not on the run clock.
            Play.Get<LeftPannel>("LeftPannel").updateTime(seconds);
            Assert.Equal(shown, Play.Get<TextMeshProUGUI>("NumbersTimer").text);
        }
    }

    [Fact]
    public void EachRowCrossedDrawsARowAboveAndClearsTheOneLeftBehind() {
        Play.Start("wait 8", "touch StartMoveStage", "wait 12");
        Stage stage = Play.Get<Stage>("Stage");
        Assert.Equal(4 + stage.transform.position.y, GameObject.Find("Details").transform.position.y, 3);

        Play.Run("wait 27");
        int crossed = stage.rowsDeleted;
        Assert.InRange(crossed, 20, 23);
        Assert.Null(GameObject.Find("Details"));
        foreach (string map in Maps) {
            // The rows just below and just above the band are blank on all four maps, so the drawn
            // band is exactly the 18 rows from crossed to crossed + 17.
            Assert.All(Play.Row(map, crossed - 1), tile => Assert.Equal(".", tile));
            Assert.All(Play.Row(map, crossed + 18), tile => Assert.Equal(".", tile));
        }
        for (int y = crossed; y <= crossed + 17; y++) {
            string[] wall = Play.Row("Enviroment", y);
            // Index 0 is x = -1 and index 27 is x = 26, so these are the outer columns on both
            // sides.
            Assert.True(wall[0] == "ColumnOuter" && wall[27] == "ColumnOuter");
            Assert.All(Play.Row("Black", y)[1..27], tile => Assert.Equal("Black", tile));
            string[] background = Play.Row("Background", y);
            // The x + 1 turns each x into its row index. The background tiles sit only at x 0, 4,
            // 8, 12, 13, 17, 21 and 25.
            Assert.Equal(new[] { 0, 4, 8, 12, 13, 17, 21, 25 }, Enumerable.Range(0, 26).Where(x => background[x + 1] == "Background"));
            // Every sixth row counted from 17 is a wall row. That includes y = 11 and 5, since in
            // C# -6 % 6 is 0; other rows have only the side columns.
            if ((y - 17) % 6 == 0) {
                Assert.True(wall[1] == "Grill" && wall[26] == "Grill");
                AssertDoors(wall, "Wall1", 4, 4);
                // [2..26] is x 1 to 24, the interior between the grills.
                Assert.All(Play.Row("Scaffolds", y)[2..26], tile => Assert.Equal("Scaffold", tile));
            } else {
                Assert.True(wall[1] == "ColumnLeft" && wall[26] == "ColumnRight");
                Assert.All(wall[2..26], tile => Assert.Equal(".", tile));
            }
        }
    }

    /// <summary>The interior x 1 to 24 is wall but for the doors, each a gap of size, none touching.</summary>
    static void AssertDoors(string[] row, string wall, int doors, int size) {
        // Wall tiles map to '#', blanks to '.' and anything else to '?'. A stray tile therefore
        // spoils its gap, and two touching doors merge into one longer gap that fails the size
        // check. For example, 4 doors of 4 leave 16 blanks and 8 wall tiles across the 24.
        string interior = string.Concat(row[2..26].Select(tile => tile == wall ? "#" : tile == "." ? "." : "?"));
        // Empty pieces are dropped, so a door at either end of the interior still counts as a gap.
        string[] gaps = interior.Split('#', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(doors, gaps.Length);
        Assert.All(gaps, gap => Assert.Equal(new string('.', size), gap));
    }

    [Fact]
    public void CubesAppearOnPickedWallsOutsideTheDoors() {
        Play.Start("wait 8", "touch StartMoveStage", "wait 30");
        Transform cubes = GameObject.Find("ShitThatInteraction").transform;
        Assert.Equal(0, cubes.childCount);

        // By 34.5 s, 18 rows have been crossed and the first cube appears.
        Play.Run("wait 4.5");
        Assert.Equal(18, Play.Get<Stage>("Stage").rowsDeleted);
        Transform cube = cubes.GetChild(0);
        Assert.Equal("Cube(Clone)", cube.name);
        // The cube's x, cast to int and offset by one, indexes the tile under it in row 35 (17 +
        // 18, a wall row), which must be wall and not a door.
        Assert.Equal("Wall1", Play.Row("Enviroment", 35)[(int)cube.position.x + 1]);
        Assert.Equal(1, cubes.childCount);
    }

    [Fact]
    public void TheLevelChangesAfter90And155Rows() {
        Play.Start("wait 8", "touch StartMoveStage", "wait 150");
        Stage stage = Play.Get<Stage>("Stage");
        Transform cubes = GameObject.Find("ShitThatInteraction").transform;
        // The tuple holds, in order, the row spacing, the door count, the door width, the cubes
        // per row and the cube row spacing. At 150 s it still has the first level's values.
        Assert.Equal((6, 4, 4, 1, 3), (stage.eachRowDraw, stage.amountDoors, stage.doorSizeBlocks, stage.cubesPerRow, stage.eachRowDrawCubes));

        Play.Run("wait 29");
        Assert.Equal((5, 2, 4, 2, 3), (stage.eachRowDraw, stage.amountDoors, stage.doorSizeBlocks, stage.cubesPerRow, stage.eachRowDrawCubes));
        Assert.True(stage.rowsDeleted >= 15);
        // The second level draws Wall2 with two doors of four tiles each.
        AssertDoors(Play.Row("Enviroment", 112), "Wall2", 2, 4);
        Assert.Equal(5 + 2, cubes.childCount);

        Play.Run("wait 100");
        Assert.Equal((4, 2, 3, 2, 2), (stage.eachRowDraw, stage.amountDoors, stage.doorSizeBlocks, stage.cubesPerRow, stage.eachRowDrawCubes));
        Assert.True(stage.rowsDeleted >= 4);
        // The third level draws Wall3 with two doors of three tiles each.
        AssertDoors(Play.Row("Enviroment", 176), "Wall3", 2, 3);
    }

    [Fact]
    public void PickingACubeScoresTwentyAndRemovesItASecondLater() {
        // At 8 s the opening claw holds a cube (see OpeningTests), and its material name changes
        // within 0.2 s.
        Play.Start("wait 8");
        MeshRenderer mesh = Play.Get<MeshRenderer>("Cube(Clone)");
        string material = mesh.material.name;
        Play.Run("wait 0.2");
        Assert.NotEqual(material, mesh.material.name);
        float textY = GameObject.Find("Canvas").transform.position.y;

        Play.Run("touch CubeHitbox");
        Assert.Equal("20", Play.Get<TextMeshProUGUI>("NumbersScore").text);
        Assert.False(mesh.enabled);
        Assert.True(Play.Get<ParticleSystem>("PickedUp").isPlaying);

        // Touching again after leaving scores nothing more, while the score text rises more than
        // 0.2 in half a second.
        Play.Run("leave CubeHitbox", "wait 0.5", "touch CubeHitbox");
        Assert.Equal("20", Play.Get<TextMeshProUGUI>("NumbersScore").text);
        Assert.True(GameObject.Find("Canvas").transform.position.y > textY + 0.2f);
        Assert.True(Shown("Plus20"));

        // At 1.1 s after the pickup both the cube and its hitbox are gone.
        Play.Run("wait 0.6");
        Assert.Null(GameObject.Find("Cube(Clone)"));
        Assert.Null(GameObject.Find("CubeHitbox"));
    }
}
