/*
 * Fills the attached UI Image by the player's health out of ten, so 7 remaining shows 0.7; the
 * player is looked up again on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthDisplay : MonoBehaviour
{

    private Image healthBar;
    private Health playerHealth;

    private void OnEnable() {
        healthBar = GetComponent<Image>();
        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        playerHealth = playerObject.GetComponent("Health") as Health;
    }

    private void Update() {
        healthBar.fillAmount = playerHealth.HealthRemaining / 10f;
    }
}
