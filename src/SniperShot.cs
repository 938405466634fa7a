/*
 * Enemy gun that does nothing until the entry door's PlayerEntry reports gameStarted. Each frame
 * it then aims at the tree clone while active item 2's tree is up, or otherwise at a point 0.3
 * below the player. It counts shootTimer down, and once the timer is at or below zero, the sprite
 * is visible and nothing on layerMask lies between, it fires one bullet and resets the timer.
 * Start needs objects named Player, Clones and EntryDoor.
 */
using UnityEngine;

/// <summary>
/// Fires one fast bullet straight at the target every shootDelayTime while it is visible and has
/// clear line of sight.
/// </summary>
public class SniperShot : MonoBehaviour
{
    private string playerName = "Player";
    public GameObject bullet;
    public float bulletSpeed = 8f;
    private GameObject player;
    public int bulletDamage = 10;
    public float shootDelayTime = 3f;
    public float bulSizeChange;
    public LayerMask layerMask;

    private Vector3 vectorToPlayer;
    private float angleToPlayer;
    private Quaternion quaternionToPlayer;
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
        // The first shot comes after a random 0 to shootDelayTime + 1 seconds, so 0 to 4 s with
        // the default 3, which staggers enemies placed together.
        shootTimer = Random.Range(0f, shootDelayTime + 1);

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
                // The ray runs from the enemy toward the target for exactly the distance between
                // them. A hit blocks the shot, but the timer keeps falling below zero, so the gun
                // fires on the first frame the sight clears.
                if (!Physics2D.Raycast(transform.position, offsetPlayerPos - transform.position, (offsetPlayerPos - transform.position).magnitude, layerMask))
                {
                    shoot();
                    shootTimer = shootDelayTime;
                    // Returning skips this frame's countdown, so the next shot waits the full
                    // shootDelayTime.
                    return;
                }
            }

            shootTimer -= Time.deltaTime;
        }
    }

    private void shoot()
    {
        aS.pitch = Random.Range(0.8f, 1.2f);
        aS.Play();
        vectorToPlayer = offsetPlayerPos - transform.position;
        // The bullet moves along local up, so minus 90 aims it straight at the target, with no
        // spread.
        angleToPlayer = Mathf.Atan2(vectorToPlayer.y, vectorToPlayer.x) * Mathf.Rad2Deg - 90;
        quaternionToPlayer = Quaternion.AngleAxis(angleToPlayer, Vector3.forward);

        GameObject temp = Instantiate(bullet, gameObject.transform.position, quaternionToPlayer, cloneHolder);
        temp.GetComponent<BulletDie>().parent = gameObject;
        temp.GetComponent<BulletDie>().damage = bulletDamage;
        temp.GetComponent<BulletMove>().bulletSpeed = bulletSpeed;
        // Both axes take the x scale plus bulSizeChange, so a scale of 1 with a change of 0.5
        // gives 1.5 by 1.5; z becomes 0 through the Vector2.
        temp.transform.localScale = new Vector2(temp.transform.localScale.x + bulSizeChange, temp.transform.localScale.x + bulSizeChange);
        temp.GetComponent<CircleCollider2D>().radius += bulSizeChange;
        // The clone is destroyed 10 seconds after firing if it still exists then.
        Destroy(temp, 10f);
    }
}
