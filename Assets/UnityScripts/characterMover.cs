/*
 * Drives the player character as one object that survives scene loads: it reads input for walking,
 * facing and item use, steers a Rigidbody2D, and runs a three-node scripted climb. Item pickups
 * and level triggers all use the same fade: the code sets sceneController.isFadingOut, waits until
 * the fade image's alpha reaches 1, then acts and lets the screen fade back in. Update looks up
 * the scene's controller again every frame, so after a level load the surviving player works with
 * the new scene's panel. Static flags record used pickups so the broom and magnolia scripts can
 * remove them when a scene is loaded again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class characterMover : MonoBehaviour
{
    public virtual void Start()
    {
        // Scans every object in the scene and destroys a later object that shares an earlier one's
        // name only when it carries characterMover, so a single player with that name remains
        // after a persisted player meets the scene's own copy.
        global::UnityEngine.GameObject[] allObjects = (global::UnityEngine.GameObject[])global::UnityEngine.Object.FindObjectsOfType(typeof(global::UnityEngine.GameObject));
        this.nameList = new global::System.Collections.ArrayList();
        foreach (global::UnityEngine.GameObject j in allObjects)
        {
            if (this.nameList.Contains(j.name) && j.GetComponent<characterMover>() != null) global::UnityEngine.Object.Destroy(j);
            else this.nameList.Add(j.name);
        }

        // Flattens the player onto z = 0 and locks rotation so the 2D body cannot spin.
        global::UnityEngine.Vector3 position = this.transform.position;
        position.z = 0;
        this.transform.position = position;
        this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().fixedAngle = true;
        this.animator = this.gameObject.GetComponent<global::UnityEngine.Animator>();
        // Starts the scene fully black, which needs sceneController already assigned because
        // Update only looks it up from the first frame on; with isFadingOut false the controller
        // then fades the screen in.
        global::UnityEngine.Color fadeColor = this.sceneController.fadeImage.color;
        fadeColor.a = 1;
        this.sceneController.fadeImage.color = fadeColor;
        this.isClimbing = 0;
        this.animator.SetInteger("State", 0);
        // startPos 1 and 2 pick preset spawn points facing left (scale.x = -1); any other value
        // keeps the position the scene gave the object.
        if (characterMover.startPos == 1)
        {
            global::UnityEngine.Vector3 startPosition = this.transform.position;
            startPosition.x = 3.653f;
            this.transform.position = startPosition;
            global::UnityEngine.Vector3 startScale = this.transform.localScale;
            startScale.x = -1;
            this.transform.localScale = startScale;
        }

        if (characterMover.startPos == 2)
        {
            global::UnityEngine.Vector3 startPosition = this.transform.position;
            startPosition.x = -0.922f;
            startPosition.y = 1.252f;
            this.transform.position = startPosition;
            global::UnityEngine.Vector3 startScale = this.transform.localScale;
            startScale.x = -1;
            this.transform.localScale = startScale;
        }

        // Keeps the player alive across Application.LoadLevel, which is why the level triggers
        // move this same object to each scene's entry point.
        global::UnityEngine.Object.DontDestroyOnLoad(this);
    }
    public virtual void Update()
    {
        // Granny is searched for each frame until found; it later serves as the template copied
        // when the broom is picked up.
        if (this.granny == null) this.granny = global::UnityEngine.GameObject.Find("Granny");
        // Looked up every frame rather than cached, so after a scene load the persisted player
        // uses the new scene's Panel.
        this.sceneController = global::UnityEngine.GameObject.Find("Panel").GetComponent<sceneController>();
        // While the broom is held (Held 1), pressing Interact starts the use animation and locks
        // movement until the button is released.
        if (this.animator.GetInteger("Held") == 1 && global::UnityEngine.Input.GetButtonDown("Interact") && this.animator.GetInteger("Action") != 1)
        {
            this.animator.SetInteger("Action", 1);
            this.disableMovement = true;
        }

        // On release useCount rises to at most 3: uses one and two spawn the Missed prefab and the
        // third starts the fade to black. Example: three press-release pairs give counts 1, 2, 3,
        // so Missed appears twice before the fade begins.
        if (global::UnityEngine.Input.GetButtonUp("Interact") && this.animator.GetInteger("Action") == 1)
        {
            this.animator.SetInteger("Action", 0);
            this.disableMovement = false;
            if (this.useCount < 3) this.useCount++;
            if (this.useCount != 3) global::UnityEngine.Object.Instantiate(global::UnityEngine.Resources.Load("Missed") as global::UnityEngine.GameObject);
            if (this.useCount == 3)
            {
                global::UnityEngine.Debug.Log("Firing");
                this.sceneController.isFadingOut = true;
                this.disableMovement = true;
            }
        }

        // Once the third use has turned the screen fully black, the granny copy is removed and the
        // broom is dropped (Held 0, carrying false) while the screen is dark.
        if (this.sceneController.fadeImage.color.a >= 1 && this.useCount == 3)
        {
            global::UnityEngine.Object.Destroy(global::UnityEngine.GameObject.Find("Granny(Clone)"));
            this.sceneController.isFadingOut = false;
            this.disableMovement = false;
            this.animator.SetInteger("Held", 0);
            this.carrying = false;
        }

        // This FadeIn runs on top of the controller's own per-frame fade-in, and useCount stays 3
        // until the screen is clear, which keeps this branch running until then.
        if (!this.sceneController.isFadingOut && this.useCount == 3)
        {
            this.sceneController.FadeIn();
            if (this.sceneController.fadeImage.color.a <= 0) this.useCount = 0;
        }

        // Horizontal force is the input axis times speedFactor, e.g. axis 0.5 × 18 = 9; while
        // climbing or locked the previous force is kept, and the lock zeroes it at the end of
        // Update.
        if (this.isClimbing == 0 && !this.disableMovement) this.force.x = global::UnityEngine.Input.GetAxis("Horizontal") * this.speedFactor;
        // The sign of scale.x mirrors the sprite toward the input direction; zero input keeps the
        // current facing.
        if (global::UnityEngine.Input.GetAxis("Horizontal") < 0)
        {
            global::UnityEngine.Vector3 scale = this.gameObject.transform.localScale;
            scale.x = -1;
            this.gameObject.transform.localScale = scale;
        }

        if (global::UnityEngine.Input.GetAxis("Horizontal") > 0)
        {
            global::UnityEngine.Vector3 scale = this.gameObject.transform.localScale;
            scale.x = 1;
            this.gameObject.transform.localScale = scale;
        }

        // Animator State 0 is idle and 1 is walking; states 2 and 3 belong to the climb and are
        // left alone while isClimbing is non-zero.
        if (global::UnityEngine.Input.GetAxis("Horizontal") != 0 && this.isClimbing == 0) this.animator.SetInteger("State", 1);
        else if (this.isClimbing == 0) this.animator.SetInteger("State", 0);
        // During the first climb phase vertical speed is held between 0 and 0.65, so the body can
        // only drift upward and never falls.
        if (this.animator.GetInteger("State") == 2)
        {
            global::UnityEngine.Vector2 velocity = this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().velocity;
            velocity.y = global::UnityEngine.Mathf.Clamp(this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().velocity.y, 0, 0.65f);
            this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().velocity = velocity;
        }

        // The body becomes kinematic only with no input, grounded and no cNode03 override, so
        // physics stops moving a player standing still on the ground.
        if (global::UnityEngine.Input.GetAxis("Horizontal") != 0 || !this.isGrounded || this.groundedOverride) this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().isKinematic = false;
        else this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().isKinematic = true;
        // Past maxSpeed in either direction, the opposite force cancels the force added below, so
        // nothing is pushed that frame; e.g. with force.x 18 and velocity.x 26 the net added force
        // is 0.
        if (this.GetComponent<global::UnityEngine.Rigidbody2D>().velocity.x > this.maxSpeed) this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().AddForce(this.force * -1);
        if (this.GetComponent<global::UnityEngine.Rigidbody2D>().velocity.x < -this.maxSpeed) this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().AddForce(this.force * -1);
        this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().AddForce(this.force);
        global::UnityEngine.Debug.Log(this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().velocity.y);
        // Grounded means vertical speed within ±velocityStrictness (0.1) with no climb or
        // override: vy −0.05 counts as grounded, vy 0.2 does not. The kinematic check reads this
        // on the next frame.
        if (this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().velocity.y < -this.velocityStrictness || (this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().velocity.y > this.velocityStrictness || this.isClimbing != 0 || this.groundedOverride)) this.isGrounded = false;
        else this.isGrounded = true;
        // Zeroing after AddForce means the frame that locks movement still applies its force, and
        // later frames push nothing while the lock holds.
        if (this.disableMovement) this.force = new global::UnityEngine.Vector2(0, 0);
        global::UnityEngine.Debug.Log(this.sceneController.fadeImage.color.a);
    }
    /// <summary>
    /// Runs every physics step while overlapping a trigger, so each pickup and level change takes
    /// two stages: a press or entry starts the fade, and a later call that sees alpha at the
    /// threshold finishes the action.
    /// </summary>
    public virtual void OnTriggerStay2D(global::UnityEngine.Collider2D other)
    {
        // Interact by the broom locks movement and, only if the screen is fully clear, starts the
        // fade-out and freezes the body; if the screen is still partly dark with no fade-out
        // running, it is pushed toward clear instead.
        if (!this.carrying && global::UnityEngine.Input.GetButtonDown("Interact") && other.name == "Broom")
        {
            this.disableMovement = true;
            if (this.sceneController.fadeImage.color.a == 0)
            {
                this.sceneController.isFadingOut = true;
                this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().isKinematic = true;
            }

            if (!this.sceneController.isFadingOut && this.useCount != 3) this.sceneController.FadeIn();
        }

        // The pickup finishes on the first stay call at full black: the broom is held, its whole
        // root object destroyed, usedBroom set for later loads, and a Granny copy spawned at a
        // fixed point; Unity names that copy Granny(Clone), the name Update and TalkingFader look
        // for.
        if (this.sceneController.fadeImage.color.a >= 1 && other.name == "Broom")
        {
            this.animator.SetInteger("Held", 1);
            this.carrying = true;
            this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().isKinematic = false;
            this.sceneController.isFadingOut = false;
            this.disableMovement = false;
            global::UnityEngine.Object.Destroy(other.transform.root.gameObject);
            characterMover.usedBroom = true;
            global::UnityEngine.Object.Instantiate(this.granny, new global::UnityEngine.Vector3(3.044f, 0.583f, 2.105f), global::UnityEngine.Quaternion.identity);
        }

        // The magnolia follows the broom's pattern, except the body is frozen even when no
        // fade-out starts, and the pickup sets Held 2 without setting carrying.
        if (!this.carrying && global::UnityEngine.Input.GetButtonDown("Interact") && other.name == "magnoliablossom")
        {
            this.disableMovement = true;
            if (this.sceneController.fadeImage.color.a == 0) this.sceneController.isFadingOut = true;
            this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().isKinematic = true;
            if (!this.sceneController.isFadingOut && this.useCount != 3) this.sceneController.FadeIn();
        }

        if (this.sceneController.fadeImage.color.a >= 1 && other.name == "magnoliablossom")
        {
            this.animator.SetInteger("Held", 2);
            this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().isKinematic = false;
            this.sceneController.isFadingOut = false;
            this.disableMovement = false;
            global::UnityEngine.Object.Destroy(other.transform.root.gameObject);
            characterMover.usedMagnolia = true;
        }

        // Cleared on every stay call, so the cNode03 override lasts only until the next call or
        // until the player leaves that node.
        this.groundedOverride = false;
        // Climb phase 1: pressing Up at cNode01 stops sideways motion and sets a small negative
        // gravity, so the body rises slowly under Update's 0.65 cap.
        if (global::UnityEngine.Input.GetButtonDown("Up") && other.gameObject.tag == "cNode01" && this.isClimbing == 0)
        {
            this.isClimbing = 1;
            global::UnityEngine.Vector2 velocity = this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().velocity;
            velocity.x = 0;
            this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().velocity = velocity;
            this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().gravityScale = -0.09f;
            global::UnityEngine.Debug.Log("Firing.");
            if (this.animator.GetInteger("State") != 2) this.animator.SetInteger("State", 2);
        }

        // Phase 2 at cNode02 shrinks the collider to 0.03 square set 0.1 below centre, removes
        // gravity, and pushes the body up and to the right, with animator State 3.
        if (this.isClimbing == 1 && other.gameObject.tag == "cNode02")
        {
            this.isClimbing = 2;
            this.gameObject.GetComponent<global::UnityEngine.BoxCollider2D>().size = new global::UnityEngine.Vector2(0.03f, 0.03f);
            global::UnityEngine.Vector2 offset = this.gameObject.GetComponent<global::UnityEngine.BoxCollider2D>().offset;
            offset.y = -0.1f;
            this.gameObject.GetComponent<global::UnityEngine.BoxCollider2D>().offset = offset;
            this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().AddForce(new global::UnityEngine.Vector2(3.6f, 1.6f));
            this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().gravityScale = 0;
            this.animator.SetInteger("State", 3);
        }

        // Phase 3 at cNode03 restores the normal 0.2 × 0.64 collider, the centred offset and
        // gravity, and sets groundedOverride so Update keeps the body non-kinematic and
        // ungrounded.
        if (this.isClimbing == 2 && other.gameObject.tag == "cNode03")
        {
            this.groundedOverride = true;
            this.isClimbing = 0;
            this.gameObject.GetComponent<global::UnityEngine.BoxCollider2D>().size = new global::UnityEngine.Vector2(0.2f, 0.64f);
            this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().gravityScale = 1;
            this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().AddForce(new global::UnityEngine.Vector2(-0.1f, 0.01f));
            this.animator.SetInteger("State", 0);
            global::UnityEngine.Vector2 offset = this.gameObject.GetComponent<global::UnityEngine.BoxCollider2D>().offset;
            offset.y = 0;
            this.gameObject.GetComponent<global::UnityEngine.BoxCollider2D>().offset = offset;
        }

        // Each level trigger locks movement and starts a fade-out when the screen is clear; at the
        // threshold it loads the scene and moves this persisted player to the entry point
        // (assigning a Vector2 sets z to 0). Here the move happens only when startPos is 0.
        if (other.name == "LevelTriggerMagnolia")
        {
            this.disableMovement = true;
            if (this.sceneController.fadeImage.color.a == 0) this.sceneController.isFadingOut = true;
            if (this.sceneController.fadeImage.color.a >= 1)
            {
                global::UnityEngine.Application.LoadLevel("Magnolia");
                if (characterMover.startPos == 0)
                {
                    this.gameObject.transform.position = new global::UnityEngine.Vector2(-3.184f, 0.473f);
                    this.disableMovement = false;
                }
            }
        }

        if (other.name == "LevelTriggerTable")
        {
            this.disableMovement = true;
            if (this.sceneController.fadeImage.color.a == 0) this.sceneController.isFadingOut = true;
            // Unlike the other level triggers, this one loads once alpha reaches 0.9, before the
            // screen is fully black.
            if (this.sceneController.fadeImage.color.a >= 0.9f)
            {
                global::UnityEngine.Application.LoadLevel("Table");
                this.gameObject.transform.position = new global::UnityEngine.Vector2(3.541f, 0.478456f);
                this.disableMovement = false;
            }
        }

        if (other.name == "LevelTriggerSpring")
        {
            this.disableMovement = true;
            if (this.sceneController.fadeImage.color.a == 0) this.sceneController.isFadingOut = true;
            if (this.sceneController.fadeImage.color.a >= 1)
            {
                global::UnityEngine.Application.LoadLevel("Spring");
                this.gameObject.transform.position = new global::UnityEngine.Vector2(0.42f, 0.478456f);
                this.disableMovement = false;
            }
        }

        // Loads the same Table scene as LevelTriggerTable but enters at a different point.
        if (other.name == "LevelTriggerTable1")
        {
            this.disableMovement = true;
            if (this.sceneController.fadeImage.color.a == 0) this.sceneController.isFadingOut = true;
            if (this.sceneController.fadeImage.color.a >= 1)
            {
                global::UnityEngine.Application.LoadLevel("Table");
                this.gameObject.transform.position = new global::UnityEngine.Vector2(1.46f, 0.456f);
                this.disableMovement = false;
            }
        }

        if (other.name == "LevelTriggerCliff")
        {
            this.disableMovement = true;
            if (this.sceneController.fadeImage.color.a == 0) this.sceneController.isFadingOut = true;
            if (this.sceneController.fadeImage.color.a >= 1)
            {
                global::UnityEngine.Application.LoadLevel("Cliff");
                this.gameObject.transform.position = new global::UnityEngine.Vector2(7.549982f, 1.1811f);
                this.disableMovement = false;
            }
        }

        if (other.name == "LevelTriggerMagnolia1")
        {
            this.disableMovement = true;
            if (this.sceneController.fadeImage.color.a == 0) this.sceneController.isFadingOut = true;
            if (this.sceneController.fadeImage.color.a >= 1)
            {
                // Here the player is moved before LoadLevel is called rather than after.
                this.gameObject.transform.position = new global::UnityEngine.Vector2(-0.977f, 1.128f);
                global::UnityEngine.Application.LoadLevel("Magnolia");
                this.disableMovement = false;
            }
        }
    }
    /// <summary>
    /// Leaving cNode03 ends the post-climb override; isDoor is cleared on leaving Door1 only while
    /// the body is non-kinematic.
    /// </summary>
    public virtual void OnTriggerExit2D(global::UnityEngine.Collider2D other)
    {
        if (other.gameObject.tag == "cNode03") this.groundedOverride = false;
        if (other.name == "Door1" && !this.gameObject.GetComponent<global::UnityEngine.Rigidbody2D>().isKinematic) this.isDoor = false;
    }
    public global::UnityEngine.Vector2 force = new global::UnityEngine.Vector2(0, 0);
    public global::UnityEngine.Vector3 hangTf;
    /// <summary>
    /// Multiplier from the Horizontal axis (−1 to 1) to force.x.
    /// </summary>
    public float speedFactor = 18;
    public float jumpForce = 15;
    /// <summary>
    /// Horizontal speed above which Update adds no further net force.
    /// </summary>
    public float maxSpeed = 25;
    public float velocityStrictness = 0.1f;
    public bool hasJumped;
    public bool isGrounded;
    public bool isHanging;
    public bool isDoor;
    /// <summary>
    /// Climb phase: 0 none, 1 rising after cNode01, 2 crossing after cNode02.
    /// </summary>
    public int isClimbing;
    public bool groundedOverride;
    public bool disableMovement;
    public bool isDoneFading;
    public bool carrying;
    public sceneController sceneController;
    public global::UnityEngine.GameObject granny;
    /// <summary>
    /// Broom uses since the last reset, from 0 to 3.
    /// </summary>
    public int useCount;
    private global::System.Collections.ArrayList nameList;
    /// <summary>
    /// Static, so it is kept across scene loads; 1 and 2 select Start's preset spawn points.
    /// </summary>
    [NonSerialized]
    public static int startPos;
    /// <summary>
    /// Set at broom pickup; broom.Start destroys its object when this is true.
    /// </summary>
    [NonSerialized]
    public static bool usedBroom;
    [NonSerialized]
    public static bool usedPot;
    /// <summary>
    /// Set at magnolia pickup; magnolia.Start destroys its object when this is true.
    /// </summary>
    [NonSerialized]
    public static bool usedMagnolia;
    public global::UnityEngine.Animator animator;
}
