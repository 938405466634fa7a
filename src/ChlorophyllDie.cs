/*
 * A player projectile that reacts to the first tagged collider it enters. On an Enemy it deals
 * damage and heals the player. On a Tree it damages the tree through ActiveItem.tDamage. On a Wall
 * it only breaks. In every case it spawns a particle effect under the Clones holder, removes that
 * effect after one second, and destroys itself.
 */
using UnityEngine;

public class ChlorophyllDie : MonoBehaviour
{
    [HideInInspector]
    public int damage = 2;
    [HideInInspector]
    public int lifeSteal = 5;
    public GameObject particles;
    Transform cloneHolder;
    ActiveItem ai;
    PlayerHealth ph;
    // Start is called before the first frame update
    void Start()
    {
        cloneHolder = GameObject.Find("Clones").GetComponent<Transform>();
        if(cloneHolder == null)
        {
            Debug.LogError("Couldn't find cloneHolder of name Clones");
        }
        ai = GameObject.Find("Player").GetComponent<ActiveItem>();
        ph = GameObject.Find("Player").GetComponent<PlayerHealth>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Enemy")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1);
            collision.gameObject.GetComponent<EnemyHealth>().damageEnemy(damage);
            // Healing is capped at maxHealth. For example, with health 98, max 100 and lifeSteal
            // 5, the sum is 103, so health is set to exactly 100.
            if(PlayerHealth.health + lifeSteal <= ph.maxHealth)
            {
                PlayerHealth.health += lifeSteal;
            }
            else
            {
                PlayerHealth.health = ph.maxHealth;
            }
            Destroy(gameObject);
        }
        if(collision.tag == "Wall")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1);
            Destroy(gameObject);
        }
        if (collision.tag == "Tree")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1);
            ai.tDamage(damage);
            Destroy(gameObject);
        }
    }
}
