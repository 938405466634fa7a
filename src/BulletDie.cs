/*
 * Handles a hostile bullet's trigger contacts. Each matching tag spawns the particles prefab under
 * the Clones holder, removes it after one second, applies the hit and then destroys the bullet.
 * Players and enemies take damage through their health components, Tree contacts pass it to the
 * player's ActiveItem.tDamage, and CellWall contacts call cwDamage with no amount. A contact with
 * any other tag leaves the bullet flying.
 */
using UnityEngine;

public class BulletDie : MonoBehaviour
{
    public int damage = 5;
    [HideInInspector]
    public GameObject parent;
    public GameObject particles;
    private Transform cloneHolder;
    private ActiveItem ai;

    private void Start()
    {
        cloneHolder = GameObject.Find("Clones").GetComponent<Transform>();

        if (cloneHolder == null)
        {
            Debug.LogError("Couldn't find cloneHolder of name Clones");
        }

        ai = GameObject.Find("Player").GetComponent<ActiveItem>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1f);
            collision.gameObject.GetComponent<PlayerHealth>().damagePlayer(damage);
            Destroy(gameObject);
        }
        else if (collision.tag == "Enemy" && collision.gameObject != parent)
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1f);
            collision.gameObject.GetComponent<EnemyHealth>().damageEnemy(damage);
            Destroy(gameObject);
        }
        else if (collision.tag == "Wall")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1f);
            Destroy(gameObject);
        }
        else if (collision.tag == "CellWall")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1f);
            ai.cwDamage();
            Destroy(gameObject);
        }
        else if (collision.tag == "Tree")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1f);
            ai.tDamage(damage);
            Destroy(gameObject);
        }
    }
}
