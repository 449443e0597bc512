using UnityEngine;

public class CircleEffectController : MonoBehaviour
{

    public GameObject damageAreaPrefab;
    private float scoreThreshold; // minimum score the player has to get to cast the spell
    private float maxDamage; // damage the player will deal, or max possible if they got a perfect score

    // Start is called before the first frame update
    void Start()
    {
        scoreThreshold = 0.4f;
        maxDamage = 5f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Scores below 0.4 cast nothing. Above that, damage scales linearly: a score of 0.7 gives 3.5,
    /// which the damage area truncates to 3.
    /// </summary>
    public void DealDamage(float score)
    {
        if(score < scoreThreshold)
        {
            return;
        }

        float damage = maxDamage * score;

        // Damage and position are set right after Instantiate but before the area's Start runs,
        // which is where they are applied.
        GameObject newArea = Instantiate(damageAreaPrefab);
        DamageDealingController newControl = newArea.GetComponent<DamageDealingController>();
        newControl.damage = damage;
        newArea.transform.position = transform.position;
    }
}
