/*
 * Base enemy behaviour. It finds the Player-tagged object once at start and fills its Health with
 * maxHealth. On each physics step it heads straight for the player, and it hurts the player when
 * contact begins. Movement pauses while it touches the player and resumes on collision exit, and
 * subclasses may override Move.
 */
using UnityEngine;

public abstract class Enemy : MonoBehaviour
{

    [SerializeField]private float moveSpeed = 1.5f;
    [SerializeField]private int damageStrength = 1;
    [SerializeField]private int maxHealth = 3;

    private Transform tr;
    private Transform player;
    private Rigidbody2D rb;
    private Vector2 moveDir;
    private bool touchingPlayer;
    private PlayerController playerController;

    private Health myHealth;

    private void Start()
    {
        myHealth = GetComponent<Health>();
        tr = transform;
        var playerObject = GameObject.FindGameObjectWithTag("Player");
        if (playerObject)
        {
            player = playerObject.transform;
        }
        moveDir = new Vector2();
        rb = GetComponent<Rigidbody2D>();
        // RestoreHealth adds to whatever Health already holds rather than setting it.
        GetComponent<Health>().RestoreHealth(maxHealth);

        if (player)
        {
            playerController = player.GetComponent<PlayerController>();
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Damage is dealt once when contact begins; staying in contact does not repeat it.
            playerController.Hurt(tr.position, damageStrength);
            touchingPlayer = true;
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            touchingPlayer = false;
        }
    }

    private void FixedUpdate() {
        if(!touchingPlayer)
        {
            Move();
        }
    }

    public void Hurt(int damageDone) {
        myHealth.Damage(damageDone);
    }

    protected virtual void Move()
    {
        if (!player)
        {
            return;
        }
        // get direction and multiply value by speed to get final movement
        moveDir = (player.position - tr.position).normalized * moveSpeed;
        // Example: with the player 3 units to the right, the direction is (1,0) and the velocity
        // is (1.5,0) at the default speed.
        rb.velocity = moveDir;
    }


}
