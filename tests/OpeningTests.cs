/*
 * Runs the opening claw sequence from a fresh start and checks the controls it hands over. The
 * first test samples one run at 1.9, 2.7, 5 and 8 s. At those points it checks the chain links,
 * the curtain, which object the player is parented to, the gravity scales, the eye colour and the
 * spawned cube. The other two tests check that the arrows thrust only once control is given, and
 * that space kicks the craft only after it has stayed long enough inside a trigger.
 */
using UnityEngine;
using Xunit;

public class OpeningTests {
    /// <summary>
    /// Chain links are numbered 1 to 4.
    /// </summary>
    static bool Link(int i) => Play.Get<Renderer>("Chain" + i).enabled;
    static float Rise(string engine) => Play.Get<Rigidbody2D>(engine).velocity.y;

    [Fact]
    public void TheClawRunsItsWholeQueueAndHandsOverTheCraft() {
        // The log gathers the output of every Run call, so the final check covers the whole eight
        // seconds.
        string log = Play.Start("wait 1.9");
        Assert.True(Link(1) && Link(2) && Link(3) && Link(4));
        Assert.Equal("Hand", GameObject.Find("Player").transform.parent.name);
        // At 1.9 s the curtain is mid-fade, with alpha strictly between 0.1 and 0.9.
        Assert.InRange(Play.Get<SpriteRenderer>("Curtain").color.a, 0.1f, 0.9f);

        log += Play.Run("wait 0.8");
        Assert.Equal("ClawOpen", Play.Get<SpriteRenderer>("Hand").sprite.name);
        Assert.Equal("Stage", GameObject.Find("Player").transform.parent.name);
        Assert.Equal(0.5f, Play.Get<Rigidbody2D>("Player").gravityScale);
        Assert.Equal(0.3f, Play.Get<Rigidbody2D>("LeftEngine").gravityScale);
        Assert.Equal(0.3f, Play.Get<Rigidbody2D>("RightEngine").gravityScale);
        Assert.False(Play.Get<CapsuleCollider2D>("ClawHitbox").isTrigger);
        Assert.False(Link(1));
        Assert.Equal(Color.black, Play.Get<SpriteRenderer>("Eye").color);

        log += Play.Run("wait 2.3");
        Assert.Equal("ClawOpen", Play.Get<SpriteRenderer>("Hand").sprite.name);
        Assert.Null(GameObject.Find("Cube(Clone)"));

        // At 8 s the claw has left and the chain is raised, all links hidden. The eye turns white,
        // so the craft is under player control.
        log += Play.Run("wait 3");
        Assert.True(GameObject.Find("Claw").transform.position.x < 7.94f);
        Assert.True(GameObject.Find("Chain").transform.position.y > 13.12f);
        Assert.False(Link(1) || Link(2) || Link(3) || Link(4));
        Assert.Equal(Color.white, Play.Get<SpriteRenderer>("Eye").color);
        Assert.Equal("Hand", GameObject.Find("Cube(Clone)").transform.parent.name);
        Assert.False(Play.Get<SpriteRenderer>("Curtain").enabled);
        // Play.Run captures everything written to the console, so any exception text printed
        // during the sequence fails this check.
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void ArrowsPushTheirEngineOnlyWithControl() {
        // Holding left during the first second gives no thrust, because control has not been
        // handed over yet.
        Play.Start("hold left", "wait 1");
        Assert.Equal(0, Play.Get<Rigidbody2D>("LeftEngine").velocity.y);
        Assert.False(Play.Get<ParticleSystem>("LeftSmoke").isPlaying);

        Play.Run("release left", "wait 7");
        float left = Rise("LeftEngine"), right = Rise("RightEngine");
        Play.Run("hold left", "wait 0.5");
        // In half a second of thrust the held engine's upward speed grows by more than 4, while
        // the idle engine keeps falling.
        Assert.True(Rise("LeftEngine") > left + 4 && Rise("RightEngine") < right);
        Assert.True(Play.Get<ParticleSystem>("LeftSmoke").isPlaying && Play.Get<ParticleSystem>("LeftFlame").isPlaying);
        Assert.False(Play.Get<ParticleSystem>("RightSmoke").isPlaying);

        left = Rise("LeftEngine");
        right = Rise("RightEngine");
        Play.Run("release left", "hold right", "wait 0.5");
        Assert.False(Play.Get<ParticleSystem>("LeftSmoke").isPlaying || Play.Get<ParticleSystem>("LeftFlame").isPlaying);
        Assert.True(Play.Get<ParticleSystem>("RightSmoke").isPlaying && Play.Get<ParticleSystem>("RightFlame").isPlaying);
        Assert.True(Rise("RightEngine") > right + 4 && Rise("LeftEngine") < left);
        Play.Run("release right", "wait 0.1");
        Assert.False(Play.Get<ParticleSystem>("RightSmoke").isPlaying);
    }

    [Fact]
    public void SpaceKicksTheCraftOnlyAfterTimeInsideATrigger() {
        // After 0.9 s inside the trigger with space held there is no spin yet, but by 1.2 s there
        // is, so the delay lies between those two times.
        Play.Start("wait 8", "touch ClawHitbox", "hold space", "wait 0.9");
        Assert.Equal(0, Play.Get<Rigidbody2D>("Player").angularVelocity);

        Play.Run("wait 0.3");
        Assert.True(Play.Get<Rigidbody2D>("Player").angularVelocity > 0);

        Play.Run("release space", "leave ClawHitbox", "wait 0.1");
        float spin = Play.Get<Rigidbody2D>("Player").angularVelocity;
        // Leaving and re-entering restarts the wait: another 0.9 s of holding space adds no kick,
        // and the spin stays the same.
        Play.Run("touch ClawHitbox", "hold space", "wait 0.9", "release space");
        Assert.Equal(spin, Play.Get<Rigidbody2D>("Player").angularVelocity);
    }
}
