using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// class that sits on a prefab
// loads on the damage area prefabs, tells them how much damage to deal
public class DamageDealingController : MonoBehaviour
{

    public float damage;
    public AudioClip fireSound;

    private AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        // Damage is dealt only once, here, to enemies already inside the radius. The object lives
        // only as long as the fire sound plays.
        StartCoroutine(PlaySoundAndDie());
        CircleCollider2D cc = GetComponent<CircleCollider2D>();
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, cc.radius);
        foreach(Collider2D col in colliders)
        {
            GameObject go = col.gameObject;
            if(go.tag == "Enemy")
            {
                // Damage is truncated to an int, so 2.5 deals 2. With the default enemy health of
                // 3, a score of at least 0.6 kills in one cast.
                go.GetComponent<Enemy>().Hurt((int)damage);
            }
        }
    }

    IEnumerator PlaySoundAndDie()
    {
        audio = GetComponent<AudioSource>();
        audio.PlayOneShot(fireSound);
        while(audio.isPlaying)
        {
            yield return null;
        }
        Destroy(this.gameObject);
    }

}
