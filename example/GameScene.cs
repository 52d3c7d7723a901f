// In place of the scene file, which is not written: builds the game's scene in code, with the
// objects that the scripts find by name and the inspector fields that they read. Art is a blank
// placeholder: a named Sprite, Tile or Material with nothing in it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Builds the whole game scene in code; Program registers it as the builder for "Game", and the
/// scene manager runs it when that scene loads. Each object comes from new GameObject, which adds
/// it to the engine's roots, and Make then parents it and sets its position relative to that
/// parent. Inspector fields are assigned directly, or through SetField by reflection when they are
/// private. The cube is built once by CubePrefab and taken out of the roots, so it is only a
/// template that Stage and ClawAnimation both hold. Nothing here calls Start: each script starts on
/// the next engine frame.
/// </summary>
public static class GameScene {
    public static void Build() {
        GameObject camera = Make("MainCamera", null, 12.5f, 8);
        // Camera.main looks for the object with this tag, so without it Camera.main is null.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<MainCamera>();

        GameObject curtain = Make("Curtain", null, 12.5f, 8);
        curtain.AddComponent<SpriteRenderer>().color = Color.black;
        curtain.AddComponent<Curtain>();

        // The shaft: tilemaps, tiles and the cube prefab. Speed is the repeat interval of a 0.01
        // step, so one below a frame moves it every frame.
        GameObject stageObject = Make("Stage");
        // The order of this list fixes the indices: tilemaps[0] is Enviroment, which holds the
        // trap and display tiles below and is the map the Electrocution and Display triggers are
        // given.
        List<Tilemap> tilemaps = new[] { "Enviroment", "Scaffolds", "Black", "Background" }
            .Select(name => Make(name, stageObject).AddComponent<Tilemap>()).ToList();
        Stage stage = stageObject.AddComponent<Stage>();
        stage.listTilemaps = tilemaps;
        stage.tilesList = Tiles("Wall1", "Wall2", "Wall3");
        stage.blackTile = Tiles("Black")[0];
        stage.queTalAndamios = Tiles("Background")[0];
        stage.column = Tiles("ColumnLeft", "ColumnRight", "ColumnOuter", "Scaffold");
        stage.columnGrill = Tiles("Grill")[0];
        stage.speedStage = 0.01f;
        // This single prefab object is also given to ClawAnimation below, so both scripts hold the
        // same template.
        stage.cube = CubePrefab();
        stageObject.AddComponent<GameCondition>();
        // It gets no components, so only its name and its place under Stage matter.
        Make("ShitThatInteraction", stageObject);
        Make("Details", null, 12.5f, 4).AddComponent<SpriteRenderer>();

        // The claw holds the player: Claw moves sideways, Chain up and down.
        GameObject claw = Make("Claw", null, 14, 0);
        // Positions add up through the parents: Claw is at (14, 0) and Chain at local (0, 13), so
        // the chain is at world (14, 13).
        GameObject chain = Make("Chain", claw, 0, 13);
        // i runs from 1 to 4, so the links sit at local y -4 to -1, which is world y 9 to 12, each
        // with its renderer off.
        for (int i = 1; i <= 4; i++) Make("Chain" + i, chain, 0, i - 5).AddComponent<SpriteRenderer>().enabled = false;
        // Hand is at world (14, 8.3), and the Player one unit below it is at (14, 7.3).
        GameObject hand = Make("Hand", chain, 0, -4.7f);
        ClawAnimation clawAnimation = claw.AddComponent<ClawAnimation>();
        clawAnimation.clawOpen = new Sprite { name = "ClawOpen" };
        clawAnimation.clawClosed = new Sprite { name = "ClawClosed" };
        clawAnimation.speedY = 0.01f;
        clawAnimation.cube = stage.cube;
        // The hand shows the same Sprite object as clawClosed, so a script can compare the hand's
        // sprite to it by reference.
        hand.AddComponent<SpriteRenderer>().sprite = clawAnimation.clawClosed;
        Make("ClawHitbox", hand).AddComponent<CapsuleCollider2D>().isTrigger = true;

        // As a child of Hand, the player moves with the claw while it stays parented; its
        // Rigidbody2D step writes the world position, which is stored relative to Hand.
        GameObject player = Make("Player", hand, 0, -1);
        player.tag = "Player";
        // With gravityScale 0, each step adds only the forces the scripts apply, with no pull of
        // 9.81 downward.
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.AddComponent<CapsuleCollider2D>();
        PlayerBehavior playerBehavior = player.AddComponent<PlayerBehavior>();
        playerBehavior.propulsion = 1000;
        (playerBehavior.leftSmoke, playerBehavior.leftFlame) = MakeEngine(player, "Left", -1);
        (playerBehavior.rightSmoke, playerBehavior.rightFlame) = MakeEngine(player, "Right", 1);
        // The eye sits 0.3 above the player's centre and moves with it as a child.
        GameObject eye = Make("Eye", player, 0, 0.3f);
        eye.AddComponent<SpriteRenderer>().color = Color.black;
        eye.AddComponent<Eye>();

        // The rail: children 2 and 3 are the right and left panels.
        GameObject rail = Make("Rail", null, 12.5f, 10);
        // The two spark systems are made first so that RightPannel becomes child 2 and LeftPannel
        // child 3; reordering these lines moves the panels to other indices.
        MakeSparks("LeftCoilSparks", rail);
        MakeSparks("RightCoilSparks", rail);
        // The panels are at world (20.5, 10) and (4.5, 10), which is 8 units either side of the
        // rail.
        GameObject rightPannel = Make("RightPannel", rail, 8, 0);
        // All four labels start disabled, so no score or time shows until a script turns them on.
        MakeText("Score", rightPannel, "SCORE").enabled = false;
        MakeText("NumbersScore", rightPannel, "0").enabled = false;
        rightPannel.AddComponent<RightPannel>();
        GameObject leftPannel = Make("LeftPannel", rail, -8, 0);
        MakeText("Timer", leftPannel, "TIME").enabled = false;
        MakeText("NumbersTimer", leftPannel, "00:00").enabled = false;
        leftPannel.AddComponent<LeftPannel>();
        rail.AddComponent<Rail>();
        foreach (string name in new[] { "LeftSparksCenterPannel", "RightSparksCenterPannel", "LeftPannelSparks", "RightPannelSparks" }) {
            // With no parent, these four stay scene roots at (0, 0) and are found only by name.
            MakeSparks(name, null);
        }

        GameObject electricThings = Make("ElectricThings");
        ElectricThings arcs = electricThings.AddComponent<ElectricThings>();
        arcs.waitTime = 0.06f;
        arcs.sprites = new List<Sprite> { new() { name = "Arc0" }, new() { name = "Arc1" }, new() { name = "Arc2" } };
        // This makes 22 arcs named "electricArc (0)" to "electricArc (21)", each with its Image
        // off.
        for (int i = 0; i < 22; i++) Make("electricArc (" + i + ")", electricThings).AddComponent<Image>().enabled = false;

        GameObject button = Make("PlayAgainButton", null, 12.5f, -4.49f);
        resetGame reset = button.AddComponent<resetGame>();
        // Program's click command calls this listener only while the button is interactable.
        button.AddComponent<Button>().onClick.AddListener(reset.RestartMyGame);
        MakeText("PlayAgain", button, "PLAY AGAIN");

        // The triggers that the player can touch.
        MakeTrigger("StartMoveStage", stageObject, 12.5f, 1).AddComponent<StartMoveStage>();
        // The trigger is at (12.5, 14.5), over the row of trap tiles laid just below on the same
        // tilemap.
        MakeTrigger("Electrocution", stageObject, 12.5f, 14.5f).AddComponent<Electrocution>().tilemap = tilemaps[0];
        // One Tile object fills all four cells, x 11 to 14 on row 14.
        Tile trap = Tiles("Trap")[0];
        for (int x = 11; x < 15; x++) tilemaps[0].SetTile(new Vector3Int(x, 14, 0), trap);
        // The display trigger is at (22.5, 3.5); the field name tilmap is used as the script
        // declares it.
        Display display = MakeTrigger("Display", stageObject, 22.5f, 3.5f).AddComponent<Display>();
        display.tilmap = tilemaps[0];
        display.tile = Tiles("DisplayOn")[0];
        MakeTrigger("Laser", stageObject, 12.5f, -3).AddComponent<FallingDown>();

        // The TextMeshPro dropdown sample.
        GameObject sample = Make("DropdownSample");
        DropdownSample dropdownSample = sample.AddComponent<DropdownSample>();
        SetField(dropdownSample, "text", MakeText("SampleText", sample, ""));
        SetField(dropdownSample, "dropdownWithoutPlaceholder", Make("DropdownWithoutPlaceholder", sample).AddComponent<TMP_Dropdown>());
        TMP_Dropdown withPlaceholder = Make("DropdownWithPlaceholder", sample).AddComponent<TMP_Dropdown>();
        // It starts at -1, while the dropdown without a placeholder keeps the default value 0.
        withPlaceholder.value = -1;
        SetField(dropdownSample, "dropdownWithPlaceholder", withPlaceholder);
        Make("SampleButton", sample).AddComponent<Button>().onClick.AddListener(dropdownSample.OnButtonClick);
    }

    /// <summary>The cube prefab, kept out of the scene until it is instantiated.</summary>
    static GameObject CubePrefab() {
        GameObject cube = Make("Cube");
        // Out of the roots, the template is not in Engine.All, so GameObject.Find, Start, Update
        // and scene unloading never reach it; each Instantiate makes a copy that joins the roots.
        Engine.roots.Remove(cube);
        cube.AddComponent<MeshRenderer>();
        // The Cube script sits on this child trigger rather than on the root, and its fields point
        // into the same hierarchy, so Instantiate points them at the copy's own parts.
        GameObject hitbox = MakeTrigger("CubeHitbox", cube, 0, 0);
        Cube script = hitbox.AddComponent<Cube>();
        script.pickedUP = MakeSparks("PickedUp", hitbox);
        // The canvas is 0.5 above the hitbox and carries the +20 label, which starts hidden.
        script.canvas = Make("Canvas", hitbox, 0, 0.5f);
        script.canvas.AddComponent<Canvas>();
        script.plus20 = MakeText("Plus20", script.canvas, "+20");
        script.plus20.enabled = false;
        // Materials are not part of the hierarchy, so every copy's list holds these same three
        // Material objects.
        script.materials = new List<Material> { new() { name = "CubeBlue" }, new() { name = "CubeCyan" }, new() { name = "CubeWhite" } };
        return cube;
    }

    /// <summary>
    /// With a parent, setting parent keeps the world position, so localPosition is written
    /// afterwards to make x and y relative to the parent; with no parent the object stays a root at
    /// (x, y).
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0) {
        var gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.parent = parent.transform;
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    /// <summary>
    /// The engine is 1 unit left or right of the player, given x -1 or 1; the tuple returns smoke
    /// first, then flame, both at the engine's origin.
    /// </summary>
    static (ParticleSystem smoke, ParticleSystem flame) MakeEngine(GameObject player, string side, float x) {
        GameObject engine = Make(side + "Engine", player, x, 0);
        engine.AddComponent<Rigidbody2D>().gravityScale = 0;
        engine.AddComponent<FixedJoint2D>();
        return (MakeSparks(side + "Smoke", engine), MakeSparks(side + "Flame", engine));
    }

    /// <summary>
    /// Passing a null parent leaves the particle system as a scene root at (0, 0).
    /// </summary>
    static ParticleSystem MakeSparks(string name, GameObject parent) {
        return Make(name, parent).AddComponent<ParticleSystem>();
    }

    static TextMeshProUGUI MakeText(string name, GameObject parent, string text) {
        TextMeshProUGUI label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject MakeTrigger(string name, GameObject parent, float x, float y) {
        GameObject trigger = Make(name, parent, x, y);
        // The base Collider2D class is added directly, and Program's contact command passes the
        // first Collider2D an object has.
        trigger.AddComponent<Collider2D>().isTrigger = true;
        return trigger;
    }

    static List<Tile> Tiles(params string[] names) {
        // Each call makes new Tile objects, so two calls with the same name give two distinct
        // tiles.
        return names.Select(name => new Tile { name = name }).ToList();
    }

    /// <summary>Sets a private [SerializeField] field, as the scene file would.</summary>
    static void SetField(object script, string field, object value) {
        // GetField gives null for a name that is not a private instance field, and SetValue on it
        // then throws a NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
