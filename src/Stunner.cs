/*
 * A trap that stuns up to three enemies entering its trigger. Each stun takes a slot numbered
 * uses-1. The slot holds the enemy, its remaining stun time and its visual effects, and the
 * enemy's movement and shooting components are turned off. Update counts each slot down, holding
 * the enemy still, and on expiry re-enables those components, destroys the visuals and frees the
 * slot. After the last use the trap shrinks to zero, disables its collider, and destroys itself
 * once no slot is still occupied.
 */
using UnityEngine;

public class Stunner : MonoBehaviour
{
    /// <summary>
    /// uses counts down from 3 and doubles as the slot index, so slots fill from 2 down to 0.
    /// </summary>
    [HideInInspector]
    public int uses = 3;
    [HideInInspector]
    public float size;
    [HideInInspector]
    public float stunTime;
    public GameObject stunPrefab;
    public GameObject smallStunPrefab;
    /// <summary>
    /// These arrays are parallel, indexed by slot. A null entry in enemies marks a free slot.
    /// </summary>
    GameObject[] stuns = new GameObject[3];
    GameObject[] smallStuns = new GameObject[3];
    GameObject[] enemies = new GameObject[3];
    float[] times = new float[3];
    bool once = true;
    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < enemies.Length; i ++)
        {
            if(enemies[i] != null)
            {
                if (times[i] > 0)
                {
                    // Velocity is zeroed every frame so forces applied during the stun cannot move
                    // the enemy.
                    enemies[i].GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                    // Only enemies with maxHealth 40 have their Animator paused and later resumed.
                    if(enemies[i].GetComponent<EnemyHealth>().maxHealth == 40)
                    {
                        enemies[i].GetComponent<Animator>().enabled = false;
                    }
                    times[i] -= Time.deltaTime;
                }
                else
                {
                    if (enemies[i].GetComponent<V2MoveToPlayer>() != null)
                    {
                        enemies[i].GetComponent<V2MoveToPlayer>().enabled = true;
                    }
                    if (enemies[i].GetComponent<BurstShot>() != null)
                    {
                        enemies[i].GetComponent<BurstShot>().enabled = true;
                    }
                    if (enemies[i].GetComponent<HomingShot>() != null)
                    {
                        enemies[i].GetComponent<HomingShot>().enabled = true;
                    }
                    if (enemies[i].GetComponent<SpreadShot>() != null)
                    {
                        enemies[i].GetComponent<SpreadShot>().enabled = true;
                    }
                    if (enemies[i].GetComponent<SniperShot>() != null)
                    {
                        enemies[i].GetComponent<SniperShot>().enabled = true;
                    }
                    if (enemies[i].GetComponent<EnemyHealth>().maxHealth == 40)
                    {
                        enemies[i].GetComponent<Animator>().enabled = true;
                    }
                    Destroy(stuns[i]);
                    Destroy(smallStuns[i]);
                    enemies[i] = null;
                }
            }
        }
        if (uses <= 0)
        {
            if (transform.localScale.x > 0)
            {
                // The trap shrinks by size*2 per second on each axis. For example, with size 3 it
                // shrinks 6 units per second.
                transform.localScale -= new Vector3(size * 2 * Time.deltaTime, size * 2 * Time.deltaTime, 0);
            }
            else if (transform.localScale.x <= 0)
            {
                // Scale is snapped to zero because the last subtraction can overshoot below zero.
                transform.localScale = new Vector3(0, 0, 0);
                if (once)
                {
                    once = false;
                    // once ensures the collider is disabled a single time, even though this branch
                    // runs every frame afterward.
                    GetComponent<CircleCollider2D>().enabled = false;
                }
                // Destruction waits until all stunned enemies are released; otherwise their
                // components would stay disabled.
                bool destroy = true;
                for(int i = 0; i < enemies.Length; i++)
                {
                    if(enemies[i] != null)
                    {
                        destroy = false;
                        break;
                    }
                }
                if (destroy)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "Enemy" && uses > 0)
        {
            // The first enemy takes slot 2, the next slot 1 and the last slot 0, because uses is
            // decremented at the end.
            enemies[uses - 1] = collision.gameObject;
            times[uses - 1] = stunTime;
            if(enemies[uses - 1].GetComponent<V2MoveToPlayer>() != null)
            {
                enemies[uses - 1].GetComponent<V2MoveToPlayer>().enabled = false;
                // Velocity is cleared here only for enemies with V2MoveToPlayer. For every enemy,
                // Update zeroes it from the next frame onward.
                enemies[uses - 1].GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            }
            if (enemies[uses - 1].GetComponent<BurstShot>() != null)
            {
                enemies[uses - 1].GetComponent<BurstShot>().enabled = false;
            }
            if (enemies[uses - 1].GetComponent<HomingShot>() != null)
            {
                enemies[uses - 1].GetComponent<HomingShot>().enabled = false;
            }
            if (enemies[uses - 1].GetComponent<SpreadShot>() != null)
            {
                enemies[uses - 1].GetComponent<SpreadShot>().enabled = false;
            }
            if (enemies[uses - 1].GetComponent<SniperShot>() != null)
            {
                enemies[uses - 1].GetComponent<SniperShot>().enabled = false;
            }
            // Enemies with maxHealth 100 also get the small stun visual, kept in smallStuns for
            // removal.
            if(enemies[uses - 1].GetComponent<EnemyHealth>().maxHealth == 100)
            {
                smallStuns[uses - 1] = Instantiate(smallStunPrefab, enemies[uses - 1].transform);
            }
            // The stun visual is parented to the enemy so it follows the enemy until Update
            // destroys it.
            stuns[uses - 1] = Instantiate(stunPrefab, enemies[uses - 1].transform);
            uses--;
        }
    }
}
