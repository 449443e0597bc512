using InControl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// bind player inputs to an ActionSet, so that we can access named functions
// e.g. player.Actions.Left to get the Left action (which will be bound to the 'a' key or with InControl, whatever button you set yourself)

public class PlayerActions : PlayerActionSet 
{
    public PlayerAction moveLeft;
    public PlayerAction moveRight;
    public PlayerOneAxisAction horizontalMovement;

    public PlayerAction moveUp;
    public PlayerAction moveDown;
    public PlayerOneAxisAction verticalMovement;

    public PlayerAction prevSpell;
    public PlayerAction nextSpell;
	public PlayerAction dodge;

    public PlayerActions()
    {
        moveLeft = CreatePlayerAction("MoveLeft");
        moveRight = CreatePlayerAction("MoveRight");
        // Left reads negative and right positive.
        horizontalMovement = CreateOneAxisPlayerAction(moveLeft, moveRight);

        moveUp = CreatePlayerAction("MoveUp");
        moveDown = CreatePlayerAction("MoveDown");
        // Down comes first so that down reads negative and up positive.
        verticalMovement = CreateOneAxisPlayerAction(moveDown, moveUp);

        prevSpell = CreatePlayerAction("PrevSpell");
        nextSpell = CreatePlayerAction("NextSpell");
        
		dodge = CreatePlayerAction("Dodge");
    }

	public static PlayerActions CreateActionSet()
	{
		var playerActionSet = new PlayerActions();

        // allows keyboard usage. 
		playerActionSet.moveLeft.AddDefaultBinding( Key.A );
		playerActionSet.moveRight.AddDefaultBinding( Key.D );

		playerActionSet.moveUp.AddDefaultBinding( Key.W );
		playerActionSet.moveDown.AddDefaultBinding( Key.S );

        playerActionSet.prevSpell.AddDefaultBinding( Key.Q );
        playerActionSet.nextSpell.AddDefaultBinding( Key.E );
        
        playerActionSet.dodge.AddDefaultBinding( Key.Space );



        return playerActionSet;
	}
}

/// <summary>
/// Moves the player and handles dodging and taking hits. vulnerable also gates normal control: it
/// is off during both dodge and hurt frames, and while it is off the target velocity is zero.
/// </summary>
public class PlayerController : MonoBehaviour
{
    //using PlayerActions to control the input.
    // We can now just use player.actions.left to determine when to do something
    // .left is an InputControl, so if you're curious about InControl, it has functions such as .IsPressed, .WasReleased for buttons, and .Value, .X,.Y for axis (multi-axis) input
    [System.NonSerialized] public PlayerActions actions;

    private Rigidbody2D rb;
    private bool canDodge;
    private bool dodgePressed; // seen in Update, kept for the next fixed step
    private Vector2 velocity; // of player

    private Transform tr;
    private bool facingRight;

    private Health myHealth;

    public AudioClip damageSound;
    public AudioClip dieSound;
    public AudioClip dodgeSound;
    private AudioSource audio;

    private Animator anim;

    // Serialize field coerces private things to be visible in the InSpector.
    // This in turn allows me to adjust the values in the Inspector
    [SerializeField]private float horizontalSpeed = 1f; // extra parameters that can be changed
    [SerializeField]private float verticalSpeed = 1f;
    [SerializeField]private float momentum = 1f;

    [SerializeField]private float dodgeCooldownTime = 2f;
    [SerializeField]private float dodgeMovementSpeed = 3f;
    [SerializeField]private int dodgeFrames = 20;

    [SerializeField]private int maxHealth = 10;
    
    [SerializeField]private float damageMoveSpeed = 2f;
    [SerializeField]private float damageInvulnTime = 1.5f;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        tr = transform;

        actions = PlayerActions.CreateActionSet(); // set some variables

        canDodge = true;
        velocity = new Vector2();
        facingRight = true;

        myHealth = GetComponent<Health>();
        myHealth.RestoreHealth(maxHealth);
        myHealth.vulnerable = true;

        anim = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();
    }

    // A press lasts one frame, and a frame can pass with no fixed step, so it is kept until one.
    private void Update()
    {
        if (actions.dodge.WasPressed)
        {
            dodgePressed = true;
        }
    }

    /// <summary>
    /// In FixedUpdate, Time.deltaTime is the fixed step (0.02 s by default). With momentum 1,
    /// velocity closes 2% of the gap to the target each step, or 0.4% while not vulnerable, which
    /// lets dash and knockback carry on and decay slowly.
    /// </summary>
    private void FixedUpdate() // runs on the fixed physics timestep
    {
        // A dodge press takes priority over movement for that step. None starts in hurt frames.
        if( (actions.dodge.WasPressed || dodgePressed) && canDodge && myHealth.vulnerable){
            StartCoroutine( Dodge() );
        }
        else if (myHealth.vulnerable)
        {
            // set velocity's x value to the input value times the speed we want, negative value = other way
            // same with y value
            if (actions.horizontalMovement || actions.verticalMovement){
                // AnimState is 2 while any move axis is pressed, 0 when idle and 1 during hurt
                // frames. Checking first avoids setting it every step.
                if(anim.GetInteger("AnimState") != 2){
                    anim.SetInteger("AnimState", 2);
                }
            }
            else {
                if(anim.GetInteger("AnimState") != 0){
                    anim.SetInteger("AnimState", 0);
                }
            }
            
            // Zero when the axis is not pressed; otherwise the signed axis value times the speed.
            velocity.x = actions.horizontalMovement? actions.horizontalMovement * horizontalSpeed : 0f;
            velocity.y = actions.verticalMovement? actions.verticalMovement * verticalSpeed : 0f;
        }
        else{
            // we are taking damage currently, so do no move)
            velocity = Vector2.zero;
        }
        dodgePressed = false;
    
        // https://docs.unity3d.com/ScriptReference/Vector2.Lerp.html
        // in fixedupdate because lerping like this is physics. lerping in update would allow changes in framerate to affect movement
        rb.velocity = Vector2.Lerp(rb.velocity, velocity, !myHealth.vulnerable ? Time.deltaTime * momentum * 0.2f : Time.deltaTime * momentum);

        // Facing follows the sign of x velocity and is kept when it is zero. The second check
        // cannot undo a flip made by the first, since the sign has not changed.
        if (facingRight)
        {
            if(rb.velocity.x < 0)
            {
                Flip();
            }
        }
        if (!facingRight)
        {
            if (rb.velocity.x > 0)
            {
                Flip();
            }
        }

        
    }


    void Flip(){
        Vector3 newScale = tr.localScale;
        // Mirrors the sprite. Dodge reads the facing direction from this sign.
        newScale.x *= -1;
        tr.localScale = newScale;

        facingRight = !facingRight;
    }


    // player has pressed button for actions.dodge
    IEnumerator Dodge(){
        // set canDodge to false to start i.e. turn on a timer before we can dodge again
        myHealth.vulnerable = false;
        canDodge = false;
        // if moving, dodge in move direction
        if(actions.horizontalMovement || actions.verticalMovement){
            // With the defaults the dash speed is 3 horizontally and 3.75 vertically. An axis that
            // is not pressed contributes 0.
            velocity.x = horizontalSpeed * dodgeMovementSpeed * (actions.horizontalMovement.IsPressed ? Mathf.Sign(actions.horizontalMovement) : 0);
            velocity.y = verticalSpeed * dodgeMovementSpeed * 1.25f * (actions.verticalMovement.IsPressed ? Mathf.Sign(actions.verticalMovement) : 0);
        }
        else {
        // otherwise dodge in facing direction
             velocity.x = horizontalSpeed * dodgeMovementSpeed * Mathf.Sign(tr.localScale.x);
        }

        PlaySound(dodgeSound);

        rb.velocity = velocity; // velocity = value of velocity set in that if statement above (re: dash direction);
        // framecounter
        int framesElapsed = 0;
        // Counts rendered frames, so invulnerability lasts 20 frames whatever the frame rate:
        // about a third of a second at 60 fps.
        while (framesElapsed != dodgeFrames)
        {
            framesElapsed++;
            yield return null;
        }
        // The cooldown starts when invulnerability ends, so dodges are at least 20 frames plus 2
        // seconds apart.
        myHealth.vulnerable = true;
        // wait for dodgeCooldownTime
        yield return new WaitForSeconds( dodgeCooldownTime );
        // set CanDodge to true.
        canDodge = true;
    }


    // all based between us and the danger, not the direction we are facing
    public void Hurt(Vector3 damagePosition, int damageAmount) {
        
        // Hits are ignored while dodging and during hurt frames.
        if (myHealth.vulnerable)
        {
            // Knockback at damageMoveSpeed, carried on by the slow lerp in FixedUpdate.
            rb.velocity = (tr.position - damagePosition).normalized * damageMoveSpeed;
            
            myHealth.Damage(damageAmount);
            PlaySound(damageSound);
            StartCoroutine(HurtFrames());
        }
    }


    IEnumerator HurtFrames()
    {
        anim.SetInteger("AnimState", 1);
        // No further hits land for damageInvulnTime seconds, 1.5 by default.
        myHealth.vulnerable = false;
        yield return new WaitForSeconds(damageInvulnTime);
        myHealth.vulnerable = true;
        anim.SetInteger("AnimState", 0);
        
    }


    public void PlaySound(AudioClip clip)
    {
        audio.PlayOneShot(clip);
    }

}
