/*
 * A player projectile that poisons enemies. Entering an Enemy deals direct damage, then marks the
 * enemy poisoned and tops up its poison settings. Entering a Tree damages the tree through
 * ActiveItem.tDamage. Entering a Wall only breaks the projectile. Each hit spawns a particle
 * effect under the Clones holder, removed after one second, and destroys the projectile.
 */
using UnityEngine;

public class VenomDie : MonoBehaviour
{
    [HideInInspector]
    public int damage = 1;
    /// <summary>
    /// pT, pD and pTi are the poison duration, damage per tick and tick delay copied onto the
    /// enemy's EnemyHealth.
    /// </summary>
    [HideInInspector]
    public float pT = 3;
    [HideInInspector]
    public int pD = 3;
    [HideInInspector]
    public float pTi = .5f;
    public GameObject particles;
    Transform cloneHolder;
    ActiveItem ai;
    PlayerHealth ph;
    // Start is called before the first frame update
    void Start()
    {
        cloneHolder = GameObject.Find("Clones").GetComponent<Transform>();
        if (cloneHolder == null)
        {
            Debug.LogError("Couldn't find cloneHolder of name Clones");
        }
        ai = GameObject.Find("Player").GetComponent<ActiveItem>();
        ph = GameObject.Find("Player").GetComponent<PlayerHealth>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1);
            collision.gameObject.GetComponent<EnemyHealth>().damageEnemy(damage);
            EnemyHealth eh = collision.gameObject.GetComponent<EnemyHealth>();
            eh.poisoned = true;
            // Like the poison zone, duration and damage are only raised, so a stronger active
            // poison is not weakened. The tick delay is always replaced.
            if (eh.poisonTime < pT)
            {
                eh.poisonTime = pT;
            }
            if (eh.poisonDamage < pD)
            {
                eh.poisonDamage = pD;
            }
            eh.poisonHurtDelay = pTi;
            Destroy(gameObject);
        }
        if (collision.tag == "Wall")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1);
            Destroy(gameObject);
        }
        if (collision.tag == "Tree")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1);
            // A tree takes only the direct damage value and is not poisoned.
            ai.tDamage(damage);
            Destroy(gameObject);
        }
    }
}
