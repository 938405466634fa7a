/*
 * Keeps the player's health in a static field so it lasts across scenes, and mirrors it on the
 * PHealthBar slider each frame. Max health comes from the difficulty table, and entering the
 * ItemRoom scene restores part of it. Both damage methods play their own hurt sound, start a red
 * flicker and give iFrameLength seconds of invulnerability. Touching an Enemy costs 10 health, or
 * is absorbed by an active cell wall, and knocks chasing enemies away. At zero or below the player
 * is marked dead and can no longer shoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;



public class PlayerHealth : MonoBehaviour
{
    [HideInInspector] public int maxHealth = 25;
    [HideInInspector] public static int health;

    public float levelRegenPrecent = .25f;

    public float iFrameLength = 0.5f;
    public float iFrameTimer;

    public Gradient g;

    GameObject healthbar;
    public bool dead = false;
    Slider s;
    AudioSource aS;
    AudioSource aS2;

    SpriteRenderer sr;

    ActiveItem ai;

    PlayerShoot ps;

    void Start()
    {
        maxHealth = DifficutlyManagement.staticHealths[(int)DifficutlyManagement.currentDifficulty];

        aS = GetComponents<AudioSource>()[1];
        aS2 = GetComponents<AudioSource>()[3];
        // Health of 0 means a fresh run or a death, so the player starts full.
        if (health == 0)
        {
            health = maxHealth;
        }
        else if (SceneManager.GetActiveScene().name == "ItemRoom")
        {
            // Restores levelRegenPrecent of max, rounded down, capped at max: with 25 max and 0.25
            // the gain is 6, so 20 becomes 25, not 26.
            if (health + (int)(levelRegenPrecent * maxHealth) < maxHealth)
            {
                health += (int)(levelRegenPrecent * maxHealth);
            }
            else
            {
                health = maxHealth;
            }
        }

        healthbar = GameObject.Find("PHealthBar");
        if(healthbar == null){
            Debug.LogError("Couldn't find healthbar of name HealthBar");
        }
        s = healthbar.GetComponent<Slider>();
        sr = GetComponent<SpriteRenderer>();
        ai = GetComponent<ActiveItem>();
        ps = GetComponent<PlayerShoot>();

        s.maxValue = maxHealth;
        s.value = health;
    }

    void Update()
    {
        s.value = health;


        if (health <= 0){
            dead = true;
            ps.enabled = false;
        }
        if (iFrameTimer > 0)
        {
            iFrameTimer -= Time.deltaTime;
        }

    }

    public void damagePlayer(int damage)
    {
        if (iFrameTimer <= 0)
        {
            aS.pitch = Random.Range(0.8f, 1.2f);
            aS.Play();
            StartCoroutine(redFlash());
            health -= damage;
            iFrameTimer = iFrameLength;
        }
    }

    public void contactDamagePlayer(int damage)
    {
        if (iFrameTimer <= 0)
        {
             aS2.pitch = Random.Range(0.8f, 1.2f);
            aS2.Play();
            StartCoroutine(redFlash());
            health -= damage;
            iFrameTimer = iFrameLength;
        }
    }



    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Enemy"){
            // While the shield is up it takes the hit through its own invulnerability timer and
            // the player takes none.
            if (ai.activeItem == 1 && ai.sheildUp)
            {
                ai.cwDamage();
            }
            else
            {
                contactDamagePlayer(10);
            }

            if (collision.gameObject.GetComponent<V2MoveToPlayer>() != null)
            {
                if (collision.gameObject.GetComponent<EnemyHealth>().maxHealth == 40){
                    collision.gameObject.transform.GetChild(3).gameObject.GetComponent<CircleCollider2D>().radius = 0;
                    collision.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                }
                collision.gameObject.GetComponent<V2MoveToPlayer>().knocked = true;
                Rigidbody2D r2 = collision.gameObject.GetComponent<Rigidbody2D>();
                r2.velocity = Vector2.zero;
                // The push direction is from the player to the enemy, the same knockback the depth
                // charge uses.
                r2.AddForce(-(this.gameObject.transform.position - collision.gameObject.transform.position).normalized * 400);
                r2.drag = 4;
            }
        }
    }

    IEnumerator redFlash()
    {
        sr.color = Color.red;
        yield return new WaitForSeconds(.1f);
        // Flickers orange and white with shrinking waits, since i drops by a quarter twice per
        // pass. With iFrameLength 0.5 the waits run 0.1, 0.075, 0.056, 0.042, 0.032, 0.024, and
        // the loop stops when i falls to about 0.071, ending on white.
        for (float i = iFrameLength - .1f; i > 0.08f; i -= i / 4)
        {
            sr.color = new Color(1f,.566f,.382f);
            yield return new WaitForSeconds(i / 4);
            i -= i / 4;
            sr.color = Color.white;
            yield return new WaitForSeconds(i / 4);
        }
    }
}
