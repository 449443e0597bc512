/*
 * Tracks hit points. Damage subtracts and calls OnDeath at zero or below, which destroys the
 * object unless a subclass overrides it, and RestoreHealth adds with no cap.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    private int healthRemaining;
    public bool vulnerable { get; set; }

    public void Damage(int damageAmount) {
        healthRemaining -= damageAmount;

        if (healthRemaining <= 0){
            OnDeath();
        }
    }

    protected virtual void OnDeath() {
        Destroy(gameObject);
    }

    public void RestoreHealth(int healAmount) {
        healthRemaining += healAmount;
    }

    // properties - setters and getters
    public int HealthRemaining {
        get { return healthRemaining; }
    }
}
