/*
 * Scripted play sessions check what happens around the end of a run: the electrocution hazard
 * takes control away for a while, the display switch clears a trap row, the laser ends the run,
 * and the play-again button reloads the scene. Each test begins with Play.Start, and every later
 * Play.Run carries on in that same scene, so waits add up from one call to the next. State is read
 * back by object name through GameObject.Find and Play.Get.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests {
    /// <summary>
    /// Both helpers look the object up again on every call, so they read the current state; once
    /// the object is gone, the lookup yields null and the helper throws a NullReferenceException.
    /// </summary>
    static bool Playing(string name) => Play.Get<ParticleSystem>(name).isPlaying;
    static Vector2 Velocity(string name) => Play.Get<Rigidbody2D>(name).velocity;

    [Fact]
    public void ElectrocutionTakesControlAwayForThreeSecondsAndPushesTheCraftAway() {
        // Eight seconds covers the opening hand-off, after which the arrows work (see
        // OpeningTests). The 0.2 s of holding left starts the smoke that the touch should cut.
        Play.Start("wait 8", "hold left", "wait 0.2");
        Assert.True(Playing("LeftSmoke"));
        Vector2 before = Velocity("Player");

        Play.Run("touch Electrocution", "wait 0.1");
        Assert.Equal(Color.black, Play.Get<SpriteRenderer>("Eye").color);
        Assert.False(Playing("LeftSmoke") || Playing("LeftFlame"));
        Vector2 pushed = Velocity("Player");
        Assert.True(pushed.x > 0 && pushed.y < before.y * 3);

        float rise = Velocity("LeftEngine").y;
        // This brings the total to 2.8 s after the touch, still inside the lockout. The key is
        // still held, yet the engine is rising more slowly and no smoke plays.
        Play.Run("wait 2.7");
        Assert.True(Velocity("LeftEngine").y < rise);
        Assert.False(Playing("LeftSmoke"));

        // At 3.1 s after the touch control is back: the eye is white again and the left smoke
        // plays.
        Play.Run("wait 0.3", "release left");
        Assert.Equal(Color.white, Play.Get<SpriteRenderer>("Eye").color);
        Assert.True(Playing("LeftSmoke"));
    }

    [Fact]
    public void TheDisplaySwitchesOnOnceAndClearsTheTrap() {
        Play.Start("wait 0.1");
        // Row index i is x = i - 1, so [12..16] covers x 11 to 14.
        Assert.All(Play.Row("Enviroment", 14)[12..16], tile => Assert.Equal("Trap", tile));

        Play.Run("touch Display");
        Assert.All(Play.Row("Enviroment", 14), tile => Assert.Equal(".", tile));
        Assert.Equal("DisplayOn", Play.Row("Enviroment", 3)[23]);
        Assert.Null(GameObject.Find("Electrocution"));
        // The display object is gone after the first touch, so a second touch only prints an
        // error.
        Assert.Contains("no object named Display", Play.Run("touch Display"));
    }

    [Fact]
    public void TheLaserEndsTheRun() {
        Play.Start("wait 8", "touch StartMoveStage", "wait 5");
        float fall = Velocity("Player").y, engineFall = Velocity("LeftEngine").y;
        float stageY = GameObject.Find("Stage").transform.position.y;

        Play.Run("touch Laser", "hold left", "wait 0.1");
        // Both the craft and the left engine gain more than 10 in upward speed within 0.1 s of the
        // laser.
        Assert.True(Velocity("Player").y > fall + 10 && Velocity("LeftEngine").y > engineFall + 10);
        Assert.Equal(Color.black, Play.Get<SpriteRenderer>("Eye").color);
        Assert.False(Play.Get<FixedJoint2D>("LeftEngine").enabled || Play.Get<FixedJoint2D>("RightEngine").enabled);
        Assert.False(Playing("LeftSmoke"));
        Assert.True(Enumerable.Range(0, 22).All(i => !Play.Get<Image>("electricArc (" + i + ")").enabled));
        Assert.True(Playing("LeftSparksCenterPannel") && Playing("RightSparksCenterPannel"));
        string time = Play.Get<TextMeshProUGUI>("NumbersTimer").text;

        // Over these 1.8 s the timer text stays fixed and the stage stays at its height to two
        // decimals.
        Play.Run("release left", "wait 1.8");
        Assert.Equal(time, Play.Get<TextMeshProUGUI>("NumbersTimer").text);
        Assert.Equal(stageY, GameObject.Find("Stage").transform.position.y, 2);
        SpriteRenderer curtain = Play.Get<SpriteRenderer>("Curtain");
        Assert.True(curtain.enabled && curtain.color.r == 0 && curtain.color.a > 0.5f);
        Assert.NotNull(GameObject.Find("Player"));

        // At 2.1 s after the laser the player is gone, though it was still there at 1.9 s.
        Play.Run("wait 0.2");
        Assert.Null(GameObject.Find("Player"));
        Play.Run("wait 26");
        Assert.InRange(GameObject.Find("Rail").transform.localPosition.y, -830, -829);
        Assert.False(Playing("LeftSparksCenterPannel"));
        Assert.Equal(-0.5f, GameObject.Find("RightPannel").transform.position.y, 2);
    }

    [Fact]
    public void PlayAgainClosesTheMenuAndLoadsTheSceneFromScratch() {
        Play.Start("wait 8", "touch StartMoveStage", "wait 5", "touch Laser", "wait 30");
        TextMeshProUGUI label = Play.Get<TextMeshProUGUI>("PlayAgain");
        Color color = label.color;
        Play.Run("wait 0.3");
        Assert.NotEqual(color, label.color);

        Play.Run("click PlayAgainButton", "wait 2");
        // With precision 1, both values are rounded to one decimal, so any y from -7.55 to -7.45
        // passes as -7.5.
        Assert.Equal(-7.49f, GameObject.Find("PlayAgainButton").transform.localPosition.y, 1);
        Assert.True(Playing("LeftPannelSparks") && Playing("LeftSparksCenterPannel"));

        // At 32.5 s after the click, the state matches a fresh opening: the player hangs from
        // Hand, the score and timer are zeroed, the rail is at 10 and the start trigger exists
        // again.
        Play.Run("wait 30.5");
        Assert.Equal("Hand", GameObject.Find("Player").transform.parent.name);
        Assert.Equal("0", Play.Get<TextMeshProUGUI>("NumbersScore").text);
        Assert.Equal("00:00", Play.Get<TextMeshProUGUI>("NumbersTimer").text);
        Assert.Equal(10, GameObject.Find("Rail").transform.localPosition.y);
        Assert.NotNull(GameObject.Find("StartMoveStage"));

        Play.Run("wait 3");
        Assert.Equal("Stage", GameObject.Find("Player").transform.parent.name);
    }
}
