/*
 * Runs whichever of three active items the player holds (cell wall shield, tree, stun trap) on the
 * right mouse button, all sharing one static cooldown that also drives the charge bar on the main
 * canvas. Update sends each frame to the handler picked by activeItem. That handler fills the bar,
 * shows the item's icon, starts the item when the cooldown is spent, and then animates it. Other
 * scripts hit the shield and tree through cwDamage, cwKill and tDamage, and each keeps its own
 * invulnerability timer. The cooldown only counts down while a LevelEndChecker is present and its
 * level is not done, and the bar backer flashes white once each time the cooldown reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ActiveItem : MonoBehaviour
{
    /// <summary>
    /// Hits the shield can still take; reset to cwHealth on each activation.
    /// </summary>
    private float cwCurrentHealth;
    private float cwiFrameTimer;
    [HideInInspector] public bool sheildUp;
    GameObject cellWallS;
    CircleCollider2D cwc;
    SpriteRenderer cwsr;
    [Header("General")]
    public Sprite[] icons;
    [Header("CellWall")]
    public float cwCooldowm = 60;
    public float cwMaxLifeTime = 30;
     [SerializeField] private float cwHealth = 5;
    public float cwiFrameLength = 0.5f;

    private float tHealth;
    private float tiFrameTimer;
    [HideInInspector] public bool treeActive;
    public GameObject treePrefab;
    [HideInInspector] public GameObject treeClone;
    Animator ca;
    Slider healthBar;
    [Header("Tree!?")]
    public float tCooldowm = 60;
    [SerializeField] private float tMaxHealth = 150;
    public float tiFrameLength = 0.5f;
    //item stuff

    public GameObject stunTrapPrefab;
    GameObject stClone;
    [Header("StunTrap")]
    public float stCooldowm = 60;
    [SerializeField] private int stStunTime = 1;
    [SerializeField] private float stSize = 5;
    //this is the code that will decide what active item is interacted with when the corisponding button is pushed
    [HideInInspector] public static float currentCooldown;
    /// <summary>
    /// Selects the handler in Update: 1 cell wall, 2 tree, 3 stun trap; any other value runs no
    /// item code.
    /// </summary>
    [HideInInspector] public int activeItem = -1;
    public LayerMask layerMask;
    /// <summary>
    /// Stops the ready flash from repeating; each activation clears it so the next time the
    /// cooldown is spent flashes once.
    /// </summary>
    private bool flashed;
    GameObject itemChargeBar;
    Transform cloneHolder;
    LevelEndChecker lec;
    Slider s;
    Image i;

    Image backer;

    void Start()
    {
        // UI and the shield are found by child index, so reordering children under MainCanvas, the
        // charge bar or the player breaks these lookups.
        itemChargeBar = GameObject.Find("MainCanvas").transform.GetChild(2).gameObject;
        s = itemChargeBar.GetComponent<Slider>();
        i = itemChargeBar.transform.GetChild(1).GetComponent<Image>();
        backer = itemChargeBar.transform.GetChild(0).GetComponent<Image>();
        cellWallS = transform.GetChild(3).gameObject;
        cwsr = cellWallS.GetComponent<SpriteRenderer>();
        cwc = cellWallS.GetComponent<CircleCollider2D>();
        // Without an Enemies object lec stays null, and then the cooldown never counts down.
        if(GameObject.Find("Enemies") != null){
            lec =  GameObject.Find("Enemies").GetComponent<LevelEndChecker>();
        }
        i.enabled = false;
        cloneHolder = GameObject.Find("Clones").GetComponent<Transform>();
        if(cloneHolder == null){
            Debug.LogError("Couldn't find cloneHolder of name Clones");
        }
    }

    void Update()
    {
        if (activeItem == 1)
        {
           cellWallUpdate();
        }
        else if (activeItem == 2)
        {
           treeUpdate();
        }
        else if (activeItem == 3)
        {
            stunTrapUpdate();
        }

        // Cooldown freezes between levels and in scenes with no LevelEndChecker.
        if (currentCooldown > 0 && lec != null && !lec.levelDone){
            currentCooldown -= Time.deltaTime;
        }
        
        if (currentCooldown <= 0 && !flashed)
        {
            StartCoroutine(uWhiteFlash());
            flashed = true;
        }
    }

    private void cellWallUpdate()
    {
        itemChargeBar.SetActive(true);
        i.enabled = true;
        i.sprite = icons[10];
        // The bar shows the cooldown left as a fraction of the full cooldown: 60 at activation
        // reads 1, 0 reads empty.
        s.value = (currentCooldown / cwCooldowm);

        if (cwiFrameTimer > 0)
        {
            cwiFrameTimer -= Time.deltaTime;
        }

        if (Input.GetKeyDown(KeyCode.Mouse1) && currentCooldown <= 0)
        {
            currentCooldown = cwCooldowm;
            cwCurrentHealth = cwHealth;
            flashed = false;
            sheildUp = true;
        }
        // Because cooldown starts at cwCooldowm and counts down, the shield lasts until it drops
        // below cwMaxLifeTime: with 60 and 30 that is 30 seconds of level time, or less if its
        // health runs out. Once down it stays down until the next activation.
        if (currentCooldown < cwMaxLifeTime || cwCurrentHealth <= 0)
        {
            sheildUp = false;
        }

        if (sheildUp)
        {
            cwc.enabled = true;

            // Grows at 2 units per second, reaching full size 1 in about half a second, then snaps
            // to exactly 1 after overshooting.
            if (cellWallS.transform.localScale.x < 1)
            {
                cellWallS.transform.localScale += new Vector3(2 * Time.deltaTime, 2 * Time.deltaTime, 0);
            }
            else if (cellWallS.transform.localScale.x > 1)
            {
                cellWallS.transform.localScale = new Vector3(1, 1, 0);
            }
        }
        else
        {
            // The collider stays on while the shield shrinks and is turned off only after the
            // scale passes below zero and is clamped to zero.
            if (cellWallS.transform.localScale.x > 0)
            {
                cellWallS.transform.localScale -= new Vector3(2 * Time.deltaTime, 2 * Time.deltaTime, 0);
            }
            else if (cellWallS.transform.localScale.x < 0)
            {
                cellWallS.transform.localScale = new Vector3(0, 0, 0);

                cwc.enabled = false;
            }
        }
    }

    /// <summary>
    /// Each hit costs one health, then hits are ignored for cwiFrameLength seconds, so the default
    /// 5 health takes five separated hits.
    /// </summary>
    public void cwDamage()
    {
        if (cwiFrameTimer <= 0)
        {
            cwiFrameTimer = cwiFrameLength;
            cwCurrentHealth--;

            StartCoroutine(cwredFlash());
        }
    }

     /// <summary>
     /// Empties the shield at once, ignoring the invulnerability timer, so it starts shrinking on
     /// the next update.
     /// </summary>
     public void cwKill()
    {
        cwiFrameTimer = cwiFrameLength;
        cwCurrentHealth = 0;
    }

    private void treeUpdate()
    {
        i.enabled = true;
        i.sprite = icons[11];
        itemChargeBar.SetActive(true);
        s.value = (currentCooldown / tCooldowm);

        if (tiFrameTimer > 0)
        {
            tiFrameTimer -= Time.deltaTime;
        }
        
        // The tree can only be placed when the 0.8 by 0.8 box 0.8 above the player overlaps
        // nothing on layerMask; the tree spawns at that same spot.
        if (Input.GetKeyDown(KeyCode.Mouse1) && currentCooldown <= 0 && Physics2D.OverlapBoxAll(new Vector3(transform.position.x, transform.position.y + .8f, 0), new Vector2(.8f, .8f), 0, layerMask).Length == 0)
        {
            currentCooldown = tCooldowm;
            flashed = false;
            treeActive = true;
            tHealth = tMaxHealth;
        }

        if (tHealth <= 0)
        {
            treeActive = false;
        }

        // Unity's null check is also true for a destroyed object, so a tree removed elsewhere
        // while treeActive holds is spawned again on the next frame.
        if(treeActive && treeClone == null){
            treeClone = Instantiate(treePrefab, new Vector3(transform.position.x, transform.position.y + .8f, 0), Quaternion.identity, cloneHolder);
            healthBar = treeClone.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Slider>();
            ca = treeClone.GetComponent<Animator>();
        }
        else if(!treeActive){
            if(ca != null)
                ca.SetTrigger("Dead");
            Destroy(treeClone, .3f);
        }

        if (healthBar != null){
            healthBar.value = tHealth / tMaxHealth;
        }
    }
    
    //public function
    public void tDamage(int damage)
    {
        if (tiFrameTimer <= 0)
        {
            tiFrameTimer = tiFrameLength;
            tHealth -= damage;

            if (tHealth > 0)
            {
                StartCoroutine(tredFlash());
            }
        }
    }

    private void stunTrapUpdate()
    {
        itemChargeBar.SetActive(true);
        i.enabled = true;
        i.sprite = icons[12];
        s.value = (currentCooldown / stCooldowm);
        // Each use spawns a trap at the player and hands Stunner its size and stun time; stClone
        // then tracks it for the growth below.
        if (Input.GetKeyDown(KeyCode.Mouse1) && currentCooldown <= 0)
        {
            currentCooldown = stCooldowm;
            flashed = false;
            stClone = Instantiate(stunTrapPrefab, transform.position, Quaternion.identity, cloneHolder);
            Stunner stunner = stClone.GetComponent<Stunner>();
            stunner.size = stSize;
            stunner.stunTime = stStunTime;
        }
        // Grows the trap at twice stSize per second, so it reaches full size in about half a
        // second. After that stClone is cleared and the trap is no longer scaled here; a trap spent
        // while growing is left to Stunner to shrink.
        if (stClone != null && stClone.GetComponent<Stunner>().uses > 0)
        {
            if (stClone.transform.localScale.x < stSize)
            {
                stClone.transform.localScale += new Vector3(stSize * 2 * Time.deltaTime, stSize * 2 * Time.deltaTime, 0);
            }
            else if (stClone.transform.localScale.x > stSize)
            {
                stClone.transform.localScale = new Vector3(stSize, stSize, 0);

                stClone = null;
            }
        }
    }

    IEnumerator cwredFlash()
    {
        cwsr.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        cwsr.color = Color.white;
    }

    IEnumerator tredFlash()
    {
        SpriteRenderer sr = treeClone.GetComponent<SpriteRenderer>();
        sr.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        sr.color = Color.white;
    }

    /// <summary>
    /// Keeps the backer's colour and restores it after 0.2 seconds, so the white flash leaves the
    /// bar as it was.
    /// </summary>
    IEnumerator uWhiteFlash()
    {
        Color defualtC = backer.color;
        backer.color =  Color.white;
        yield return new WaitForSeconds(0.2f);
        backer.color = defualtC;
    }
}
