/*
 * When this ghoul dies, the game starts instead of the ghoul being destroyed.
 */
using UnityEngine;

public class TitleScreenGhoulHealth : Health
{
    protected override void OnDeath()
    {
        GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
        gc.StartGame();
    }
}
