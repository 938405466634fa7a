/*
 * Ends a player bullet on its first Enemy, Wall or Tree contact. Each of these spawns a one-second
 * particle effect under Clones; enemies take damage through EnemyHealth and trees through
 * ActiveItem.tDamage. Any other tag, such as Player or CellWall, lets the bullet pass.
 */
using UnityEngine;

public class PlayerBulletDie : MonoBehaviour
{
    [HideInInspector]
    public int damage = 2;
    public GameObject particles;
    private ActiveItem ai;
    private Transform cloneHolder;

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
        if (collision.tag == "Enemy")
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
        else if (collision.tag == "Tree")
        {
            Destroy(Instantiate(particles, transform.position, Quaternion.identity, cloneHolder), 1f);
            ai.tDamage(damage);
            Destroy(gameObject);
        }
    }
}
