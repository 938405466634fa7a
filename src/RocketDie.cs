/*
 * Explodes a rocket on contact or when lifetime runs out. explode spawns an effect and a ring of
 * twelve BulletDie bullets, then destroys the rocket. Player and Enemy contacts deal contactDamage
 * first, while Wall, CellWall and Tree contacts only explode it. The enemy stored in parent is
 * ignored for the rocket's first second.
 */
using UnityEngine;

public class RocketDie : MonoBehaviour
{
    public int contactDamage = 5;
    public int exploderDamage = 5;
    public int exploderSpeed = 3;
    public float exploderSizeChange;
    public float lifetime = 5f;
    private float timer;
    /// <summary>
    /// Stops counting once it passes 1, which is all the parent check needs.
    /// </summary>
    private float timeSenseCreation;
    public GameObject bullet;
    public GameObject explodeEffect;
    private GameObject player;
    [HideInInspector]
    public GameObject parent;
    private Transform cloneHolder;
    private bool exploded;

    private void Start()
    {
        player = GameObject.Find("Player");

        if (player == null)
        {
            Debug.LogError("Couldn't find player of name Player");
        }

        cloneHolder = GameObject.Find("Clones").GetComponent<Transform>();

        if (cloneHolder == null)
        {
            Debug.LogError("Couldn't find cloneHolder of name Clones");
        }
    }

    private void Update()
    {
        if (timeSenseCreation < 1f)
        {
            timeSenseCreation += Time.deltaTime;
        }

        timer += Time.deltaTime;

        if (timer >= lifetime)
        {
            explode();
            // Pushes the timer far below zero, so the lifetime branch cannot fire again before the
            // deferred Destroy.
            timer = -9999f;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            collision.gameObject.GetComponent<PlayerHealth>().damagePlayer(contactDamage);
            explode();
        }
        else if (collision.tag == "Enemy" && collision.gameObject != parent)
        {
            collision.gameObject.GetComponent<EnemyHealth>().damageEnemy(contactDamage);
            explode();
        }
        else if (collision.tag == "Enemy" && timeSenseCreation >= 1f)
        {
            collision.gameObject.GetComponent<EnemyHealth>().damageEnemy(contactDamage);
            explode();
        }
        else if (collision.tag == "Wall")
        {
            explode();
        }
        else if (collision.tag == "CellWall")
        {
            explode();
        }
        else if (collision.tag == "Tree")
        {
            explode();
        }
    }

    /// <summary>
    /// Runs once: a rocket that meets a second thing, or whose lifetime ends, before the deferred
    /// Destroy does not explode again.
    /// </summary>
    private void explode()
    {
        if (exploded)
        {
            return;
        }
        exploded = true;

        Destroy(Instantiate(explodeEffect, transform.position, Quaternion.identity, cloneHolder), 3f);

        for (int a = 0; a <= 11; a++)
        {
            Vector3 vectorToPlayer = player.transform.position - transform.position;
            // Subtracting 90 turns the player direction into a rotation whose local up faces the
            // player. Adding a*30 for a from 0 to 11 fans twelve bullets 30 degrees apart, and a =
            // 0 aims straight at the player.
            Quaternion quaternionToPlayer = Quaternion.AngleAxis(Mathf.Atan2(vectorToPlayer.y, vectorToPlayer.x) * Mathf.Rad2Deg - 90f +a*30, Vector3.forward);

            GameObject temp = Instantiate(bullet, gameObject.transform.position, quaternionToPlayer, cloneHolder);
            temp.GetComponent<BulletDie>().parent = gameObject;
            temp.GetComponent<BulletDie>().damage = exploderDamage;
            temp.GetComponent<BulletMove>().bulletSpeed = exploderSpeed;
            temp.transform.localScale = new Vector2(temp.transform.localScale.x + exploderSizeChange, temp.transform.localScale.x + exploderSizeChange);
            temp.GetComponent<CircleCollider2D>().radius +=exploderSizeChange;
            Destroy(temp, 10f);
        }

        Destroy(gameObject);
    }
}
