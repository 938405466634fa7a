/*
 * Tracks an enemy's health and shows it on a child slider, whose fill colour comes from gradient
 * g, or from p while poisoned. Other code starts poison through poisoned, poisonTime and
 * poisonDamage. Update counts poisonTime down, deals poisonDamage every poisonHurtDelay seconds,
 * and resets the poison fields when time runs out. At zero health, the object named Boss calls
 * DeadEnd.gameEnd on each frame, while any other enemy spawns deathEffect and is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealth : MonoBehaviour
{
    public int maxHealth = 25;
    public int health;
    public Gradient g;
    public GameObject deathEffect;
    [HideInInspector]
    public bool poisoned;
    [HideInInspector]
    public float poisonTime;
    [HideInInspector]
    public int poisonDamage;
    [HideInInspector]
    public float poisonHurtDelay = 0.5f;
    private float poisonHurtTimer;
    public Gradient p;

    private GameObject eye;
    private Transform cloneHolder;
    private Image fill;
    private Slider s;
    private AudioSource aS;
    private SpriteRenderer sr;
    private SpriteRenderer esr;
    private void Start()
    {
        if(gameObject.name == "Boss")
        {
            eye = GameObject.Find("Eye");
            esr = eye.GetComponent<SpriteRenderer>();
        }

        health = maxHealth;
        if (gameObject.name == "Boss")
        {
            // The fill Image is reached by child path 0/0 on Boss and 0/1 on other enemies; in
            // both, the Slider is child 0.
            fill = gameObject.GetComponentInChildren<RectTransform>().GetChild(0).GetChild(0).gameObject.GetComponent<Image>();
        }
        else
        {
            fill = gameObject.GetComponentInChildren<RectTransform>().GetChild(0).GetChild(1).gameObject.GetComponent<Image>();
        }
        s = gameObject.GetComponentInChildren<RectTransform>().GetChild(0).gameObject.GetComponent<Slider>();
        // Takes the second AudioSource, so the object needs at least two.
        aS = GetComponents<AudioSource>()[1];
        sr = GetComponent<SpriteRenderer>();
        s.maxValue = maxHealth;
        cloneHolder = GameObject.Find("Clones").GetComponent<Transform>();

        if (cloneHolder == null)
        {
            Debug.LogError("Couldn't find cloneHolder of name Clones");
        }
    }

    private void Update()
    {
        if(poisonTime > 0)
        {
            poisonTime -= Time.deltaTime;
        }
        else
        {
            poisoned = false;
            poisonDamage = 0;
            poisonHurtTimer = 0;
        }
        s.value = health;

        if (!poisoned)
        {
            // Health divided by max gives 0 to 1; for example, 10 of 25 evaluates the gradient at
            // 0.4.
            fill.color = g.Evaluate((float)health / maxHealth);
        }
        else
        {
            // The first tick lands on the first poisoned frame, because the hurt timer starts at
            // zero.
            if (poisonHurtTimer <= 0)
            {
                if(poisonDamage > 0)
                {
                    damageEnemy(poisonDamage);
                }

                poisonHurtTimer = poisonHurtDelay;
            }
            else
            {
                poisonHurtTimer -= Time.deltaTime;
            }
            fill.color = p.Evaluate((float)health / maxHealth);
        }
        
        if(health <= 0)
        {
            if (gameObject.name == "Boss")
            {
                // Called on every frame while health stays at or below zero, and each call
                // advances the fade one step.
                DeadEnd.gameEnd();
            }
            else
            {
                Destroy(Instantiate(deathEffect, transform.position, Quaternion.identity, cloneHolder), 3f);
                Destroy(gameObject);
            }
        }
    }

    public void damageEnemy(int damage)
    {
        health -= damage;
        StartCoroutine(redFlash());
        aS.pitch = Random.Range(0.9f, 1.1f);
        aS.Play();
    }

    IEnumerator redFlash()
    {
        sr.color = Color.red;
        if(gameObject.name == "Boss")
        {
            esr.color = Color.red;
        }
        yield return new WaitForSeconds(0.1f);
        sr.color = Color.white;
        if (gameObject.name == "Boss")
        {
            esr.color = Color.white;
        }
    }
}
