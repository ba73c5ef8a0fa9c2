/*
 * Checks the game's behaviour through the Level host. xUnit builds a new GameTests for each test,
 * so the constructor clears the shared static state and lays the level out again before every
 * test. Each test then sets keys, overlaps or values by hand, runs frames, and asserts on the
 * player, the Animator integers, the fade alpha and the objects in the scene. PickUp and Sweep are
 * the steps several tests share.
 */
using UnityEngine;
using Xunit;

// Each test lays out the example's level and runs frames through the stand-in's player loop.
public class GameTests
{
    public GameTests()
    {
        // FindObjectsOfType returns a copy of the scene list, so destroying does not disturb the
        // loop; children already destroyed with their parent fail Destroy's own check and are
        // skipped.
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) UnityEngine.Object.Destroy(g);
        Input.axes.Clear();
        Gizmos.lines.Clear();
        Application.loadedLevelName = null;
        // These statics outlive each test and each level load, so they go back to their defaults
        // here.
        characterMover.startPos = 0;
        characterMover.usedBroom = characterMover.usedMagnolia = false;
        Time.deltaTime = 0.5f;
        Level.LayOut();
    }

    static int State => Level.Animator.GetInteger("State");
    static Vector3 At => Level.Player.transform.position;

    /// <summary>
    /// Waits for the fade to end first, then presses Interact inside the trigger and stays there
    /// until Held reaches the given value; the Assert fails if 60 frames were not enough.
    /// </summary>
    static void PickUp(string name, int held)
    {
        Level.Until(() => Level.Fade == 0);
        Level.Frame(name, "Interact");
        Level.Until(() => Level.Held == held, name);
        Assert.Equal(held, Level.Held);
    }

    /// <summary>
    /// Action reads 1 in the frame Interact goes down and 0 in the frame it comes up.
    /// </summary>
    static void Sweep()
    {
        Level.Frame(press: "Interact");
        Assert.Equal(1, Level.Animator.GetInteger("Action"));
        Level.Frame(release: "Interact");
        Assert.Equal(0, Level.Animator.GetInteger("Action"));
    }

    static void SetFade(float alpha) => Level.Mover.sceneController.fadeImage.color = new Color(0, 0, 0, alpha);

    // What the game does, one test each.
    [Theory]
    [InlineData(1, 3.653f, 0.5f)]
    [InlineData(2, -0.922f, 1.252f)]
    public void PlayerStartsBlackAtItsStartPointAndIsKeptAcrossLoads(int startPos, float x, float y)
    {
        characterMover.startPos = startPos;
        // With deltaTime 0, AddForce changes no velocity in this frame; startPos 1 is expected at
        // (3.653, 0.5), 2 at (-0.922, 1.252), both facing left.
        Time.deltaTime = 0;
        var player = Level.Player;
        Level.Frame();
        Assert.Equal((x, y, 0f, -1f), (At.x, At.y, At.z, player.transform.localScale.x));
        Assert.True(player.GetComponent<Rigidbody2D>().fixedAngle);
        Assert.Equal((1f, 0), (Level.Fade, State));
        // Laying out after the load adds a second Player; after a frame only the first one, kept
        // across the load, remains, along with both new Tiles.
        Application.LoadLevel("Table");
        Level.LayOut();
        new GameObject("Tile");
        new GameObject("Tile");
        Level.Frame();
        Assert.Same(player, Level.Player);
        var live = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        Assert.Equal((1, 2), (live.Count(g => g.name == "Player"), live.Count(g => g.name == "Tile")));
    }

    [Fact]
    public void WalkingSetsForceFacingAndState()
    {
        Level.Frame();
        Input.axes["Horizontal"] = -1;
        Level.Frame();
        Assert.Equal((-18f, -1f, 1), (Level.Mover.force.x, Level.Player.transform.localScale.x, State));
        Input.axes["Horizontal"] = 0;
        Level.Frame();
        Assert.Equal((0, true), (State, Level.Player.GetComponent<Rigidbody2D>().isKinematic));
        Input.axes["Horizontal"] = 1;
        Level.Frame();
        Assert.Equal((18f, 1f, 1), (Level.Mover.force.x, Level.Player.transform.localScale.x, State));
        // With disableMovement set, the force drops to 0 even though the axis is still 1.
        Level.Mover.disableMovement = true;
        Level.Frame();
        Assert.Equal(0f, Level.Mover.force.x);
    }

    [Theory]
    [InlineData(true, 0.9f, 1f)]
    [InlineData(false, 0.1f, 0f)]
    public void TheSceneFadesToBlackOrBackInWithinZeroAndOne(bool fadingOut, float from, float to)
    {
        Level.Frame();
        Level.Mover.sceneController.isFadingOut = fadingOut;
        SetFade(from);
        // One half-second frame takes 0.9 to exactly 1 when fading out and 0.1 to exactly 0 when
        // fading in, so the alpha stops at the ends of its range.
        Level.Frame();
        Assert.Equal(to, Level.Fade);
    }

    [Fact]
    public void InteractAtTheBroomPicksItUpAtFullBlackAndClonesGranny()
    {
        PickUp("Broom", 1);
        Assert.True(characterMover.usedBroom);
        Assert.Null(GameObject.Find("Broom"));
        Assert.Equal(new Vector3(3.044f, 0.583f, 2.105f), GameObject.Find("Granny(Clone)").transform.position);
        Level.Until(() => Level.Fade == 0);
        Assert.Equal(0f, Level.Fade);
    }

    [Fact]
    public void TwoSweepsMissWhileGrannyTalksThenTheThirdSendsHerAway()
    {
        PickUp("Broom", 1);
        for (var missed = 0; missed < 2; missed++)
        {
            Sweep();
            Level.Frame();
            var speech = GameObject.Find("Missed(Clone)");
            Assert.Same(GameObject.Find("Panel").transform, speech.transform.parent);
            Assert.True(Level.Talking);
            // The captured speech reference turns false once destroyed, as a destroyed object
            // compares equal to null.
            Level.Until(() => !speech);
            Assert.False(Level.Talking);
        }
        Sweep();
        Level.Until(() => Level.Held == 0);
        Assert.Null(GameObject.Find("Granny(Clone)"));
        Level.Until(() => Level.Mover.useCount == 0);
        Assert.True(Level.Fade <= 0);
    }

    [Fact]
    public void TheBlossomIsPickedOnceTheBroomIsPutAway()
    {
        PickUp("Broom", 1);
        for (var sweep = 0; sweep < 3; sweep++) Sweep();
        Level.Until(() => Level.Mover.useCount == 0);
        PickUp("magnoliablossom", 2);
        Assert.True(characterMover.usedMagnolia);
        Assert.Null(GameObject.Find("magnoliablossom"));
    }

    [Fact]
    public void ClimbingOverTheThreeNodes()
    {
        Level.Frame();
        var body = Level.Player.GetComponent<Rigidbody2D>();
        var box = Level.Player.GetComponent<BoxCollider2D>();
        Level.Frame("cNode01", "Up");
        Assert.Equal((2, -0.09f), (State, body.gravityScale));
        Level.Frame("cNode02");
        Assert.Equal((3, 0f, 0.03f, -0.1f), (State, body.gravityScale, box.size.x, box.offset.y));
        Level.Frame("cNode03");
        Assert.Equal((0, 1f, 0.64f, 0f, true), (State, body.gravityScale, box.size.y, box.offset.y, Level.Mover.groundedOverride));
        Level.Frame(exit: "cNode03");
        Assert.False(Level.Mover.groundedOverride);
    }

    [Fact]
    public void ALevelTriggerLoadsTheLevelAtFullBlackAndTheNewLevelFadesIn()
    {
        Level.Until(() => Level.Fade == 0);
        Level.Frame("LevelTriggerMagnolia");
        Assert.True(Level.Mover.disableMovement && Level.Mover.sceneController.isFadingOut);
        Level.Until(() => Application.loadedLevelName != null, "LevelTriggerMagnolia");
        Assert.Equal(("Magnolia", -3.184f, 0.473f, false), (Application.loadedLevelName, At.x, At.y, Level.Mover.disableMovement));
        Level.LayOut();
        Level.Frame();
        // The first frame of the new level already shows the fade-in under way, at about 0.7.
        Assert.Equal(0.7, Level.Fade, 3);
        Level.Until(() => Level.Fade == 0);
        Assert.Equal(0f, Level.Fade);
    }

    [Fact]
    public void UsedThingsStayGoneInALevelLaidOutAgain()
    {
        // The flags are set before the first frame, so the Start run in that frame already sees
        // them.
        characterMover.usedBroom = characterMover.usedMagnolia = true;
        Level.Frame();
        Assert.Equal((null, null), (GameObject.Find("Broom"), GameObject.Find("magnoliablossom")));
    }

    [Fact]
    public void TheColliderOutlineIsDrawnInBlueOnlyAfterStart()
    {
        var outline = GameObject.Find("Outline");
        outline.SendMessage("OnDrawGizmos");
        Assert.Empty(Gizmos.lines);
        Level.Frame();
        outline.SendMessage("OnDrawGizmos");
        // The three points, offset by the position (1, 2), give two blue lines.
        Assert.Equal([(new Vector3(1, 2), new Vector3(2, 2), Color.blue), (new Vector3(2, 2), new Vector3(2, 3), Color.blue)], Gizmos.lines);
    }

    // The rules and branches those rest on.
    [Theory]
    [InlineData(1, 30)]
    [InlineData(-1, -30)]
    public void BeyondMaxSpeedTheForceIsTakenBack(float axis, float speed)
    {
        Level.Frame();
        var body = Level.Player.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(speed, 0);
        Input.axes["Horizontal"] = axis;
        // Speed 30 in the pushing direction: after the frame the velocity is unchanged, so the
        // force added in that frame was taken back.
        Level.Frame();
        Assert.Equal(speed, body.velocity.x);
    }

    [Theory]
    [InlineData("LevelTriggerMagnolia", 1f, "Magnolia", -3.184f, 0.473f)]
    [InlineData("LevelTriggerTable", 0.9f, "Table", 3.541f, 0.478456f)]
    [InlineData("LevelTriggerSpring", 1f, "Spring", 0.42f, 0.478456f)]
    [InlineData("LevelTriggerTable1", 1f, "Table", 1.46f, 0.456f)]
    [InlineData("LevelTriggerCliff", 1f, "Cliff", 7.549982f, 1.1811f)]
    [InlineData("LevelTriggerMagnolia1", 1f, "Magnolia", -0.977f, 1.128f)]
    public void EachLevelTriggerLoadsItsLevelAtItsThresholdAndEntryPoint(string trigger, float threshold, string level, float x, float y)
    {
        Level.Frame();
        // Only LevelTriggerMagnolia is laid out, so each other trigger is made here as a bare
        // collider, after the first frame's Start.
        new GameObject(trigger).AddComponent<BoxCollider2D>();
        Time.deltaTime = 0;
        // For LevelTriggerTable, 0.89 loads nothing, and 0.9 loads Table with the player at
        // (3.541, 0.478456).
        SetFade(threshold - 0.01f);
        Level.Frame(trigger);
        Assert.Null(Application.loadedLevelName);
        SetFade(threshold);
        Level.Frame(trigger);
        Assert.Equal((level, x, y, false), (Application.loadedLevelName, At.x, At.y, Level.Mover.disableMovement));
    }

    [Fact]
    public void InteractWithNothingToPickUpOrSweepDoesNothing()
    {
        Level.Until(() => Level.Fade == 0);
        Level.Frame("cNode01", "Interact");
        Level.Frame("cNode01", release: "Interact");
        Assert.False(Level.Mover.disableMovement || Level.Mover.sceneController.isFadingOut);
        Assert.Equal((0, 0, 0, null), (Level.Held, Level.Animator.GetInteger("Action"), Level.Mover.useCount, GameObject.Find("Missed(Clone)")));
    }

    [Theory]
    [InlineData(2f, 0.65f)]
    [InlineData(-1f, 0f)]
    public void ClimbingKeepsTheVerticalSpeedWithinItsRange(float speed, float kept)
    {
        Level.Frame();
        // After the climb starts, a frame outside any trigger keeps the vertical speed in range: 2
        // comes back as 0.65 and -1 as 0.
        Level.Frame("cNode01", "Up");
        var body = Level.Player.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(0, speed);
        Level.Frame();
        Assert.Equal(kept, body.velocity.y);
    }
}
