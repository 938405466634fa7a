/*
 * Charges and fires the player's shots from the left mouse button. Holding builds holdTime up to
 * maxChargeTime, slows movement, tints the sprite along a gradient and plays a charge sound;
 * reaching full charge plays particles once. Releasing after the fire-rate cooldown spawns a
 * projectile aimed at the cursor, with damage added in proportion to holdTime. Venom thorns
 * replace all shots, and chlorophyll rounds make every third shot a life-stealing bullet.
 * Burrowing, set by Burrow, cancels any charge.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    public float shootSpeed = 0.35f;
    private float currentShootTime;
    public float maxChargeTime = 5f;
    public float damageMultiplier = 18f;
    [HideInInspector] public float holdTime;
    public float slowDivisor = 2f;
    public Gradient g;

    [HideInInspector] public bool burrowing;
    public AudioClip chargeShot;
    PlayerMove pm;
    float defualtSpeed;
    bool maxed;

    Transform cloneHolder;
    SpriteRenderer sr;

    AudioSource aS;
    AudioSource aS2;

    ParticleSystem cps;
    public GameObject bullet;


    [Header("Chlorophyll Rounds")]
    [HideInInspector] public bool chlorophyllRounds;
    public GameObject chlorophyllBullet;
    public float chlorophyllDamageMultiplyer = 25;
    public int lifeStealAmount = 5;
    /// <summary>
    /// Counts shots toward the chlorophyll shot; it only advances when chlorophyllRounds is on, so
    /// otherwise it stays below 3.
    /// </summary>
    int everyThird = 1;

    [Header("Venom Thorns")]

    public bool venomThorns;
    
    public GameObject venomThorn;
    public float venomDamageMultiplyer = 10;
    public int thornPoisonDamage = 5;
    public float thornPoisonTime = 3;
    public float thornPTickSPeed  = .5f;
    /// <summary>
    /// Set while paused so a release that follows a pause fires nothing until the button is pressed
    /// again unpaused.
    /// </summary>
    bool noShoot;

    void Start()
    {
        damageMultiplier = DifficutlyManagement.staticDamageMultiplyers[(int)DifficutlyManagement.currentDifficulty];
        // Item multipliers move by how far the current difficulty's entry is from entry 1: if that
        // gap is +4, 25 becomes 29.
        chlorophyllDamageMultiplyer += DifficutlyManagement.staticDamageMultiplyers[(int)DifficutlyManagement.currentDifficulty] - DifficutlyManagement.staticDamageMultiplyers[1];
        venomDamageMultiplyer += DifficutlyManagement.staticDamageMultiplyers[(int)DifficutlyManagement.currentDifficulty] - DifficutlyManagement.staticDamageMultiplyers[1];

        cloneHolder = GameObject.Find("Clones").GetComponent<Transform>();
        if(cloneHolder == null){
            Debug.LogError("Couldn't find cloneHolder of name Clones");
        }

        pm = GetComponent<PlayerMove>();
        sr = GetComponent<SpriteRenderer>();
        aS = GetComponent<AudioSource>();
        aS2 = GetComponents<AudioSource>()[2];
        cps = transform.GetChild(7).gameObject.GetComponent<ParticleSystem>();
        defualtSpeed = pm.speed;
    }

    void Update()
    {
        if(PauseGame.gameIsPaused){
            noShoot = true;
        }
        // The charge is lost and speed restored. The fire cooldown does not tick while burrowing,
        // since it only counts down in the final branch.
        if (burrowing){
            sr.color = Color.white;
            pm.speed = defualtSpeed;
            holdTime = 0;
            aS2.Stop();
            maxed = false;
        }
        else if (Input.GetKey(KeyCode.Mouse0) && currentShootTime <= 0 && !PauseGame.gameIsPaused)
        {
            noShoot = false;
            if (holdTime < maxChargeTime)
            { 
                holdTime += Time.deltaTime;
            } else if(!maxed && !aS2.isPlaying){
                maxed = true;
                cps.Play();
            }

            // Short taps under 0.1 seconds keep full speed and colour.
            if (holdTime > .1)
            {
                pm.speed = (defualtSpeed / slowDivisor);
                sr.color = g.Evaluate(holdTime / maxChargeTime);
                aS2.pitch = 1;
                if(!aS2.isPlaying && holdTime < maxChargeTime){
                   aS2.Play(); 
                }
            }
        } else if (Input.GetKeyUp(KeyCode.Mouse0) && currentShootTime <= 0 && !PauseGame.gameIsPaused && !noShoot)
        {
               currentShootTime = shootSpeed;
                pm.speed = defualtSpeed;
                aS2.Stop();
                if (holdTime > 1)
                {
                    aS2.pitch = Random.Range(0.9f, 1.1f);
                    aS2.PlayOneShot(chargeShot, 0.1f);
                }
                else
                {
                   
                    aS.pitch = Random.Range(0.8f, 1.2f);
                    aS.Play();
                }
                
                // The cursor is turned into a world direction; the 90 degree offset lines the
                // projectile's up axis with that direction.
                Vector2 lookDir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
                float angle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg - 90f;
                Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                if(!venomThorns){
                    // The third shot after chlorophyll rounds are picked up is a chlorophyll
                    // bullet, then the count starts again at 1. Damage gained is the whole-number
                    // part of holdTime times the multiplier: 2 seconds at 25 adds 50.
                    if(everyThird == 3){
                    everyThird = 1;
                        GameObject chlo = Instantiate(chlorophyllBullet, new Vector3(transform.position.x, transform.position.y - .3f, 0), rotation, cloneHolder);
                        chlo.GetComponent<ChlorophyllDie>().damage += (int)(holdTime * chlorophyllDamageMultiplyer);
                        chlo.GetComponent<ChlorophyllDie>().lifeSteal = lifeStealAmount;
                        Destroy(chlo, 10);
                    }
                    else{
                        if(chlorophyllRounds)
                            everyThird++;
                        GameObject clone = Instantiate(bullet, new Vector3(transform.position.x, transform.position.y - .3f, 0), rotation, cloneHolder);
                        clone.GetComponent<PlayerBulletDie>().damage += (int)(holdTime * damageMultiplier);
                        clone.GetComponent<SpriteRenderer>().color = g.Evaluate(holdTime / maxChargeTime);
                        Destroy(clone, 10);
                    }
                }
                else{
                    GameObject vene = Instantiate(venomThorn, new Vector3(transform.position.x, transform.position.y - .3f, 0), rotation, cloneHolder);
                    vene.GetComponent<VenomDie>().damage  += (int)(holdTime * venomDamageMultiplyer);
                    vene.GetComponent<VenomDie>().pD =  thornPoisonDamage;
                    vene.GetComponent<VenomDie>().pT =  thornPoisonTime;
                    vene.GetComponent<VenomDie>().pTi =  thornPTickSPeed;
                    Destroy(vene, 10);
                }
                holdTime = 0;
                maxed = false;
                // Evaluating at 0 returns the sprite to the gradient's start colour.
                sr.color = g.Evaluate(holdTime / maxChargeTime);
        }
        else
        {        
            // The fire cooldown only runs down when no charge or release branch ran this frame.
            if (currentShootTime > 0)
            {
                currentShootTime -= Time.deltaTime;
            }
        }
    }
}
