/*
 * Lets the player burrow by holding Left Shift, draining a static burrow meter shown on a bar
 * under the health bar. While burrowing, the collider and shadow are off, dig particles play, and
 * PlayerShoot and PlayerMove see the burrowing flag. On surfacing, a short cooldown runs before
 * the meter refills. With depthCharge set, surfacing also sets off a blast that hurts and knocks
 * back nearby chasing enemies on its own cooldown. Draining the meter to zero forces the player up
 * and blocks burrowing again for 0.75 seconds.
 */
using UnityEngine.UI;
using UnityEngine;

public class Burrow : MonoBehaviour
{
    GameObject burrowBar;
    //public variables
    public float burrowTime = 1.5f;
    /// <summary>
    /// Refill rate is divided by this: with 1.75 a full 1.5 second meter refills in 2.625 seconds.
    /// </summary>
    [Range (0.01f, 100)] public float rechargeDivisor = 1.75f;
    public float coolDownTime = 0.5f;
    /// <summary>
    /// Static, so the meter level carries over into the next scene and Start shows it on the bar.
    /// </summary>
    [HideInInspector] public static float burrowTimer;
    float cooldownTimer;

    public bool depthCharge;
    [Header("DepthCharge")]
    public float depthChargeCooldown = 5f;
    private float depthChargeTimer;
    public float knockbackRadius = 3f;
    public int blastDamage = 10;
    GameObject shadow;
    Image fill;
    Slider s;
    SpriteRenderer sr;
    Collider2D c;
    PlayerShoot ps;
    Animator a;
    LevelEndChecker lec;
    ParticleSystem ps1;
    ParticleSystem ps2;
    PlayerMove pm;

    AudioSource aS;
    AudioSource aS2;
    AudioSource aS3;

    /// <summary>
    /// Lockout after the meter empties; counts down while reseting is set and then goes back to
    /// 0.75.
    /// </summary>
    float resetTimer = 0.75f;
    
    [HideInInspector] public  bool burrowing;
    bool reseting = false;

    bool once = true;

    void Start()
    {
       
        burrowBar = GameObject.Find("PHealthBar").transform.GetChild(4).gameObject;
        burrowBar.SetActive(true);
        if(burrowBar == null){
            Debug.LogError("Couldn't find burrowbar of name BurrowBar");
        }
        cooldownTimer = coolDownTime;
        shadow = transform.GetChild(1).gameObject;
        sr = GetComponent<SpriteRenderer>();
        c = GetComponent<Collider2D>();
        ps = GetComponent<PlayerShoot>();
        a = GetComponent<Animator>();
        pm = GetComponent<PlayerMove>();
        aS = GetComponents<AudioSource>()[4];
        aS2 = GetComponents<AudioSource>()[5];
        aS3 = GetComponents<AudioSource>()[6];
        if(GameObject.Find("Enemies") != null){
            lec =  GameObject.Find("Enemies").GetComponent<LevelEndChecker>();
        }
        fill = burrowBar.transform.GetChild(0).gameObject.GetComponent<Image>();
        s = burrowBar.GetComponent<Slider>();
        ps1 = transform.GetChild(4).GetComponent<ParticleSystem>();

        ps2 = GetComponents<ParticleSystem>()[0];
        s.maxValue = burrowTime;
        s.value = burrowTimer;
    }

    void Update()
    {
        if(depthChargeTimer > 0){
            depthChargeTimer -= Time.deltaTime;
        }
        // Every burrowing frame sets cooldownTimer to exactly coolDownTime and the cooldown branch
        // lowers it later in the same frame, so this equality holds only on the first frame after
        // Shift is released. The level-load guard matters because Start also sets cooldownTimer to
        // coolDownTime.
        if(depthCharge && cooldownTimer == coolDownTime && !Input.GetKey(KeyCode.LeftShift) && Time.timeSinceLevelLoad > .5f)
        {
            aS2.Stop();
            depthChargeActivate();
        } else if (cooldownTimer == coolDownTime && !Input.GetKey(KeyCode.LeftShift) && Time.timeSinceLevelLoad > .5f)
        {
            aS.Play();
            aS2.Stop();
        }

        s.value = burrowTimer;

        // The reseting check keeps a held Shift from burrowing again right after the meter runs
        // dry.
        if (Input.GetKey(KeyCode.LeftShift) && burrowTimer > 0 && !reseting)
        {
            burrowTimer -= Time.deltaTime;
            if(once){
                aS.Play();
                aS2.Play();
                once = false;
            }
            cooldownTimer = coolDownTime;
            shadow.SetActive(false);
            if(!ps1.isPlaying)
                ps1.Play(); 
            burrowing = true;
            c.enabled = false;
            ps.burrowing = true;
            a.SetBool("Burrowing", true);
            // An emptied meter surfaces the player at once, with the same depth charge and sound
            // as a release.
            if (burrowTimer <= 0){
               reseting = true;
               if(depthCharge)
                    depthChargeActivate();
               aS.Play();
               aS2.Stop();
            }
        } else if (burrowTimer < burrowTime && cooldownTimer <= 0)
        {
            // Refill only happens during an unfinished level, the same rule ActiveItem uses for
            // its cooldown.
            if(lec != null && !lec.levelDone)
                burrowTimer += Time.deltaTime / rechargeDivisor;
            shadow.SetActive(true);
            ps1.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            burrowing = false;
            once = true;
            c.enabled = true;
            ps.burrowing = false;
            a.SetBool("Burrowing", false);
        } else if (cooldownTimer > 0){
            cooldownTimer -= Time.deltaTime;
            shadow.SetActive(true);
            ps1.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            burrowing = false;
            once = true;
            c.enabled = true;
            ps.burrowing = false;
            a.SetBool("Burrowing", false);
        }
        if(reseting){
            resetTimer -= Time.deltaTime;
            if(resetTimer <= 0){
                reseting = false;
                resetTimer = 0.75f;
            }
        }
        
    }

    private void depthChargeActivate(){
        if(depthChargeTimer <= 0){
            depthChargeTimer = depthChargeCooldown;
            ps2.Play();
            aS3.Play();
            // Every collider in the radius is checked, but only objects with V2MoveToPlayer are
            // hit. Each takes blastDamage and is pushed 400 units of force straight away from the
            // player, with velocity cleared first and drag 4 slowing it afterwards.
            Collider2D[] hitEnemies = Physics2D.OverlapCircleAll(transform.position, knockbackRadius);
            foreach (Collider2D enemy in hitEnemies)
            {
                if(enemy.gameObject.GetComponent<V2MoveToPlayer>() != null){
                    // For enemies whose maxHealth is 40, child 3's circle collider is shrunk to
                    // zero and turned off before the knockback.
                    if(enemy.gameObject.GetComponent<EnemyHealth>().maxHealth == 40){
                        enemy.gameObject.transform.GetChild(3).gameObject.GetComponent<CircleCollider2D>().radius = 0;
                        enemy.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                    }
                    enemy.gameObject.GetComponent<V2MoveToPlayer>().knocked = true;
                    enemy.gameObject.GetComponent<EnemyHealth>().damageEnemy(blastDamage);
                    Rigidbody2D r2 = enemy.gameObject.GetComponent<Rigidbody2D>();
                    r2.velocity = Vector2.zero;
                    r2.AddForce(-(this.gameObject.transform.position - enemy.gameObject.transform.position).normalized*400);
                    r2.drag = 4;
                }
            }
        }
    }

}
