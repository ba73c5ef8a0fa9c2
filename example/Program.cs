// The example: plays the engine's part and no more. It lays out the objects a level holds (scenes and
// prefabs are not files), runs frames through the stand-in's player loop with the keys set frame by frame,
// and prints one line a step; the scripts do all of the game's work.
using UnityEngine;
using UnityEngine.UI;

// Runs one scripted play-through of a level. The Level host lays out the level's objects, and each
// step sets keys or trigger overlaps and runs frames through Engine.Frame. Show then prints the
// player's state after the step. Axes stay set until changed, while a pressed or released button
// lasts one frame. After the level trigger loads a new level, the objects are laid out again and
// the player that survived the load carries on. Every frame counts as half a second, so AddForce
// adds half the force to the velocity each frame.
Time.deltaTime = 0.5f;
Level.LayOut();
Level.Frame();
Level.Show("player start: z 0, the screen starts black and fades in");
Level.Until(() => Level.Fade == 0);
Level.Show("fade in");
Input.axes["Horizontal"] = 1;
Level.Frame();
Level.Show("walk right");
Input.axes["Horizontal"] = -1;
Level.Frame();
Level.Show("walk left");
Input.axes["Horizontal"] = 0;
Level.Frame(press: "Interact");
Level.Show("mistake: Interact with nothing to pick up changes nothing");
Level.Frame("Broom", "Interact");
Level.Until(() => Level.Held == 1, "Broom");
Level.Show("Interact at the broom: at full black the broom is held, Granny cloned");
Level.Until(() => Level.Fade == 0);
Level.Show("faded back in, the broom in hand");
for (var sweep = 1; sweep <= 3; sweep++)
{
    // Down and up go in separate frames, since GetButtonDown and GetButtonUp each hold only for
    // the frame the host set them.
    Level.Frame(press: "Interact");
    Level.Show($"sweep {sweep}, Interact down");
    Level.Frame(release: "Interact");
    if (sweep == 3) break;
    // Talking is null while no Granny clone exists, and null == true is false, so the wait goes on
    // until she is there and talking.
    Level.Until(() => Level.Talking == true);
    Level.Show($"sweep {sweep} missed: Granny talks");
    // A destroyed object is taken out of the scene list, so Find returns null once the speech
    // clone has ended.
    Level.Until(() => GameObject.Find("Missed(Clone)") == null);
    Level.Show($"sweep {sweep}: speech faded out");
}
Level.Until(() => Level.Held == 0);
Level.Show("third sweep: at full black Granny leaves, broom put away");
Level.Until(() => Level.Mover.useCount == 0);
Level.Show("faded back in after the third sweep");
Level.Frame("magnoliablossom", "Interact");
Level.Until(() => Level.Held == 2, "magnoliablossom");
Level.Show("Interact at the blossom: at full black it is held");
Level.Until(() => Level.Fade == 0);
Level.Frame("cNode01", "Up");
Level.Show("Up at cNode01: climbing");
Level.Frame("cNode02");
Level.Show("cNode02: the corner");
Level.Frame("cNode03");
Level.Show($"cNode03: climb ends, groundedOverride {Level.Mover.groundedOverride}");
Level.Frame(exit: "cNode03");
Level.Show($"left cNode03, groundedOverride {Level.Mover.groundedOverride}");
// Application.LoadLevel sets loadedLevelName and destroys every object whose root was not marked
// by DontDestroyOnLoad.
Level.Until(() => Application.loadedLevelName != null, "LevelTriggerMagnolia");
Level.Show("LevelTriggerMagnolia: at full black the level loads");
// Find returns the first match in scene order, so Level.Player still finds the player that
// survived the load, not this second one.
Level.LayOut();
GameObject.Find("Outline").SendMessage("OnDrawGizmos");
Level.Show("the level laid out; the outline draws nothing before Start");
Level.Frame();
Level.Show("the level's copy of the player, its Broom and magnoliablossom are gone");
Level.Until(() => Level.Fade == 0);
Level.Show("the new level faded in");
GameObject.Find("Outline").SendMessage("OnDrawGizmos");
Level.Show("the outline: " + string.Join(" ", Gizmos.lines.Select(l => $"({l.from.x}, {l.from.y})-({l.to.x}, {l.to.y})")));

// The host's side of a level: its objects, and frames with the keys and overlaps the example scripts.
public static class Level
{
    /// <summary>
    /// The objects at the previous Show, for the +[] and -[] lists.
    /// </summary>
    static GameObject[] seen = [];
    public static GameObject Player => GameObject.Find("Player");
    public static characterMover Mover => Player.GetComponent<characterMover>();
    public static Animator Animator => Player.GetComponent<Animator>();
    public static int Held => Animator.GetInteger("Held");
    /// <summary>
    /// Alpha of the fade image's colour; the example treats 1 as full black and 0 as faded in.
    /// </summary>
    public static float Fade => Mover.sceneController.fadeImage.color.a;
    public static bool? Talking => GameObject.Find("Granny(Clone)")?.GetComponent<Animator>().GetBool("isTalking");

    public static void LayOut()
    {
        var panel = new GameObject("Panel").AddComponent<sceneController>();
        panel.fadeImage = panel.gameObject.AddComponent<Image>();
        var player = new GameObject("Player");
        player.transform.position = new Vector3(0, 0.5f, 2);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Animator>();
        player.AddComponent<characterMover>().sceneController = panel;
        new GameObject("Granny").AddComponent<Animator>();
        Trigger("Broom").AddComponent<broom>();
        Trigger("magnoliablossom").AddComponent<magnolia>();
        foreach (var node in new[] { "cNode01", "cNode02", "cNode03" }) Trigger(node).tag = node;
        Trigger("LevelTriggerMagnolia");
        var outline = new GameObject("Outline");
        outline.transform.position = new Vector3(1, 2);
        // Points are relative to the position (1, 2); the tests expect the lines (1, 2)-(2, 2) and
        // (2, 2)-(2, 3) from them.
        outline.AddComponent<EdgeCollider2D>().points = [new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1)];
        outline.AddComponent<visibleCol>();
        var missed = new GameObject("Missed");
        missed.AddComponent<Image>();
        missed.AddComponent<TalkingFader>();
        // Resources.Add takes Missed out of the scene, so no frame starts or updates it and Find
        // cannot see it; it is kept under the key "Missed", and its copies are named
        // "Missed(Clone)".
        Resources.Add(missed);
    }

    static GameObject Trigger(string name)
    {
        var trigger = new GameObject(name);
        trigger.AddComponent<BoxCollider2D>();
        return trigger;
    }

    /// <summary>
    /// Null for a null name or an object no longer in the scene, such as a picked-up Broom;
    /// Engine.Frame then sends no trigger message.
    /// </summary>
    static Collider2D At(string name) => name == null ? null : GameObject.Find(name)?.GetComponent<Collider2D>();

    public static void Frame(string stay = null, string press = null, string release = null, string exit = null)
    {
        if (press != null) Input.down.Add(press);
        if (release != null) Input.up.Add(release);
        Engine.Frame(Player, At(stay), At(exit));
    }

    // Frames, the player staying in the trigger named, until done (at most 60).
    public static void Until(Func<bool> done, string stay = null)
    {
        // The condition is checked before each frame, so no frame runs when it already holds;
        // after 60 frames the loop stops without any report.
        for (var frames = 0; frames < 60 && !done(); frames++) Frame(stay);
    }

    public static void Show(string step)
    {
        var live = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        var at = Player.transform;
        Console.WriteLine($"== {step} | level {Application.loadedLevelName ?? "first"}, at ({at.position.x}, {at.position.y}, {at.position.z}) facing {(at.localScale.x < 0 ? "left" : "right")}, force x {Mover.force.x}"
            + $" | Held {Held} State {Animator.GetInteger("State")} Action {Animator.GetInteger("Action")} | Granny talking {Talking?.ToString() ?? "-"} | fade {Fade:0.##}"
            + $" | +[{string.Join(", ", live.Except(seen).Select(g => g.name))}] -[{string.Join(", ", seen.Except(live).Select(g => g.name))}] | gizmo lines {Gizmos.lines.Count}");
        seen = live;
    }
}
