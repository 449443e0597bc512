/*
 * On death it plays the die sound, destroys the player, and asks the GameController for the
 * ending, which is bad unless the game was won.
 */
using UnityEngine;

public class PlayerHealth : Health
{

    private PlayerController player;

    // Start is called before the first frame update
    void Start()
    {
        player = gameObject.GetComponent<PlayerController>();
    }

    protected override void OnDeath()
    {
        player.PlaySound(player.dieSound);
        base.OnDeath();
        GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
        gc.EndGame();
        
    }
}
