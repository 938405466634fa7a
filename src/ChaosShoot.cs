/*
 * Each shot fires two bullets: one roughly toward the target and one roughly away from it, the
 * second 1.5 slower. The target is a point just below the player, or ActiveItem's treeClone while
 * item 2 is active. Update runs only after PlayerEntry reports the game started, and it fires when
 * the timer has run out, the sprite is visible and a layerMask raycast to the target hits nothing.
 * The first shot can come on the first frame that qualifies, and later shots wait shootDelayTime.
 */
using UnityEngine;

public class ChaosShoot : MonoBehaviour
{
    private string playerName = "Player";
    public GameObject bullet;
    public float bulletSpeed = 2f;
    private GameObject player;
    public int bulletDamage = 3;
    public float shootDelayTime = 2f;
    public float bulSizeChange;
    public LayerMask layerMask;
    [HideInInspector]
    public bool extraCrazy;

    private Vector3 vectorToPlayer;
    private float angleToPlayer;
    private float angleAwayPlayer;
    private Quaternion quaternionToPlayer;
    private Quaternion quaternionAwayPlayer;
    private Vector3 offsetPlayerPos;
    private float shootTimer = 1f;
    private Transform cloneHolder;
    private SpriteRenderer sr;
    private AudioSource aS;
    private ActiveItem ai;
    private PlayerEntry pe;

    private void Start()
    {
        player = GameObject.Find(playerName);
        // Replaces the initial 1, so a shooter with a clear line can fire on its first visible
        // frame.
        shootTimer = 0f;

        if (player == null)
        {
            Debug.LogError("Couldn't find player of name " + playerName);
        }

        cloneHolder = GameObject.Find("Clones").GetComponent<Transform>();
        if (cloneHolder == null)
        {
            Debug.LogError("Couldn't find cloneHolder of name Clones");
        }

        sr = GetComponent<SpriteRenderer>();
        aS = GetComponent<AudioSource>();
        ai = player.GetComponent<ActiveItem>();
        pe = GameObject.Find("EntryDoor").GetComponent<PlayerEntry>();
    }

    private void Update()
    {
        if (pe.gameStarted)
        {
            if (ai.activeItem == 2 && ai.treeActive)
            {
                offsetPlayerPos = ai.treeClone.transform.position;
            }
            else
            {
                offsetPlayerPos = new Vector3(player.transform.position.x, player.transform.position.y - 0.3f, player.transform.position.z);
            }

            if (shootTimer <= 0 && sr.isVisible)
            {
                if (!Physics2D.Raycast(transform.position, offsetPlayerPos - transform.position, (offsetPlayerPos - transform.position).magnitude, layerMask))
                {
                    shoot();
                    shootTimer = shootDelayTime;
                    // Skipping the decrement this frame means the full delay counts from the next
                    // frame.
                    return;
                }
            }

            // Time keeps draining while off screen or blocked, so the timer sits below zero until
            // the next shot resets it.
            shootTimer -= Time.deltaTime;
        }
    }

    private void shoot()
    {
        aS.pitch = Random.Range(0.8f, 1.2f);
        aS.Play();
        vectorToPlayer = offsetPlayerPos - transform.position;

        if (extraCrazy)
        {
            // The integer Random.Range excludes its upper bound. For a target straight to the
            // right, Atan2 gives 0 and an offset of 90 gives -90, which turns local up to point
            // along +x. Offsets of 60 to 130 therefore spread the shot up to 30 degrees from the
            // target line.
            angleToPlayer = Mathf.Atan2(vectorToPlayer.y, vectorToPlayer.x) * Mathf.Rad2Deg - Random.Range(60, 131);
            // The away bullet draws its own offset and adds 180, so its spread is independent of
            // the first bullet's.
            angleAwayPlayer = Mathf.Atan2(vectorToPlayer.y, vectorToPlayer.x) * Mathf.Rad2Deg - Random.Range(60, 131) + 180;
        }
        else
        {
            angleToPlayer = Mathf.Atan2(vectorToPlayer.y, vectorToPlayer.x) * Mathf.Rad2Deg - Random.Range(70, 111);
            angleAwayPlayer = Mathf.Atan2(vectorToPlayer.y, vectorToPlayer.x) * Mathf.Rad2Deg - Random.Range(70, 111) + 180;
        }
        
        quaternionToPlayer = Quaternion.AngleAxis(angleToPlayer, Vector3.forward);
        quaternionAwayPlayer = Quaternion.AngleAxis(angleAwayPlayer, Vector3.forward);

        GameObject temp = Instantiate(bullet, gameObject.transform.position, quaternionToPlayer, cloneHolder);
        temp.GetComponent<BulletDie>().parent = gameObject;
        temp.GetComponent<BulletDie>().damage = bulletDamage;
        temp.GetComponent<BulletMove>().bulletSpeed = bulletSpeed;
        temp.transform.localScale = new Vector2(temp.transform.localScale.x + bulSizeChange, temp.transform.localScale.x + bulSizeChange);
        temp.GetComponent<CircleCollider2D>().radius += bulSizeChange;
        Destroy(temp, 10f);

        temp = Instantiate(bullet, gameObject.transform.position, quaternionAwayPlayer, cloneHolder);
        temp.GetComponent<BulletDie>().parent = gameObject;
        temp.GetComponent<BulletDie>().damage = bulletDamage;
        // With the default bulletSpeed of 2, this bullet's impulse is 0.5.
        temp.GetComponent<BulletMove>().bulletSpeed = bulletSpeed-1.5f;
        temp.transform.localScale = new Vector2(temp.transform.localScale.x + bulSizeChange, temp.transform.localScale.x + bulSizeChange);
        temp.GetComponent<CircleCollider2D>().radius += bulSizeChange;
        Destroy(temp, 10f);
    }
}
