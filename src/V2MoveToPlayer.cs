/*
 * Steers an enemy toward or away from its target through a level split into sections joined by
 * door nodes. Each frame after the entry door reports the game started, it picks the target: the
 * tree clone while that item is active, otherwise the player. If a layerMask raycast to the target
 * is blocked, it walks to a door node chosen by firstCheck and, once inside a door, by
 * inDoorCheck. Otherwise it chases the target, or flees if coward is set. Velocity is set from
 * that direction unless the enemy is close enough, and while knocked it waits out a one-second
 * timer instead.
 */
using UnityEngine;

public class V2MoveToPlayer : MonoBehaviour{
    private GameObject player;
    public bool coward = false;
    public bool startLeft = false;
    private string playerName = "Player";
    private float knockedTimer = 1f;
    [HideInInspector]
    public bool knocked = false;
    public LayerMask layerMask;
    public float stopDist = 1.5f;
    public float speed = 3;
    private bool inDoor = false;
    private bool throughDoorFound = false;
    /// <summary>
    /// Caches the far-side node that inDoorCheck chose, so the enemy keeps heading to it until it
    /// arrives.
    /// </summary>
    private int lastNode;
    private int wantedSection;
    private Vector3 offsetPlayerPos;
    private Vector3 target;
    private GameObject[] doorNodes;
    private Rigidbody2D rb2;
    private SpriteRenderer sr;
    private SectionFinder sf;
    private SectionFinder psf;
    private CircleCollider2D enemyStopper;
    private ActiveItem ai;
    private PlayerEntry pe;

    void Start(){
        rb2 =  gameObject.GetComponent<Rigidbody2D>();
        sr =  gameObject.GetComponent<SpriteRenderer>();
        sf = GetComponent<SectionFinder>();
        pe = GameObject.Find("EntryDoor").GetComponent<PlayerEntry>();
        doorNodes = GameObject.FindGameObjectsWithTag("DoorNode");

        player = GameObject.Find(playerName);
        if (player == null){
            Debug.LogError("Couldn't find player of name " + playerName);
        }

        // An optional fourth child holds the collider that keeps enemies apart. Enemies with fewer
        // children have none.
        if (transform.childCount == 4){
            enemyStopper = transform.GetChild(3).GetComponent<CircleCollider2D>();
        }

        target = player.transform.position;
        psf = player.GetComponent<SectionFinder>();
        ai = player.GetComponent<ActiveItem>();
    }

    void Update()
    {
        if (pe.gameStarted)
        {
            // The separating collider is off while passing through a door, so enemies do not jam
            // each other in the doorway.
            if (enemyStopper != null && inDoor){
            enemyStopper.enabled = false;
        } else if (enemyStopper != null){
            enemyStopper.enabled = true;
        }
        
        // The line-of-sight point sits 0.3 units below the player's position, but at the tree's
        // own position.
        if (ai.activeItem == 2 && ai.treeActive){
            target = ai.treeClone.transform.position;
            offsetPlayerPos = ai.treeClone.transform.position;
        }
        else{
            target = player.transform.position;
            offsetPlayerPos = new Vector3(player.transform.position.x, player.transform.position.y - 0.3f, player.transform.position.z);
        }
        
        
        Vector2 toThis = Vector2.zero;
        if (!inDoor){
            // A hit on layerMask between the enemy and the target means something is in the way,
            // and door routing takes over. With no door nodes in the scene, the enemy heads
            // straight for the target.
            if (doorNodes.Length != 0 && Physics2D.Raycast(transform.position,
                    offsetPlayerPos - transform.position, (offsetPlayerPos - transform.position).magnitude,
                    layerMask)){
                int doorIndex = 0;
                if (!inDoor){
                    throughDoorFound = false;
                    doorIndex = firstCheck();
                } else{
                    doorIndex = inDoorCheck();
                }

                toThis = doorNodes[doorIndex].transform.position - transform.position;
            } else if (!coward){
                toThis = target - transform.position;
            } else{
                // A coward flees straight away from the target. If something on layerMask lies
                // within 2 units above it, it flees only horizontally.
                RaycastHit2D raycast2D = Physics2D.Raycast(transform.position, Vector3.up, 100, layerMask);
                if (raycast2D && raycast2D.distance <= 2){
                    toThis = new Vector3(-(target - transform.position).x, 0, 0);
                } else{
                    toThis = -(target - transform.position);
                }
            }
        } else{
            int doorIndex = 0;
            if (!inDoor){
                throughDoorFound = false;
                doorIndex = firstCheck();
            } else{
                doorIndex = inDoorCheck();
            }

            toThis = doorNodes[doorIndex].transform.position - transform.position;
        }

        // Sprites drawn facing left (startLeft) flip the other way, so the sprite always faces the
        // direction of travel.
        if (toThis.x > 0){
            if (startLeft){
                sr.flipX = true;
            } else{
                sr.flipX = false;
            }
        } else if (startLeft){
            sr.flipX = false;
        } else{
            sr.flipX = true;
        }

        if (!knocked){
            // An enemy with maxHealth 40 grows its separating collider by 0.7 units per second
            // until the radius reaches 0.7.
            if (GetComponent<EnemyHealth>().maxHealth == 40 && enemyStopper.radius < 0.7f){
                enemyStopper.radius += 0.7f * Time.deltaTime;
            }
            if (!coward){
                // Near the target with a clear line, velocity is divided by 1.05 each frame, a
                // drift to a stop that depends on frame rate. Otherwise the enemy moves at speed
                // along toThis.
                if ((target - transform.position).magnitude < stopDist &&
                    !Physics2D.Raycast(transform.position,
                        offsetPlayerPos - transform.position, (offsetPlayerPos - transform.position).magnitude,
                        layerMask)){
                    rb2.velocity = rb2.velocity / 1.05f;
                } else{
                    rb2.velocity = toThis.normalized * speed;
                }
            } else{
                // For a coward the test is reversed: it slows once beyond stopDist with a clear
                // line, and otherwise keeps fleeing.
                if ((target - transform.position).magnitude > stopDist &&
                    !Physics2D.Raycast(transform.position,
                        offsetPlayerPos - transform.position, (offsetPlayerPos - transform.position).magnitude,
                        layerMask)){
                    rb2.velocity = rb2.velocity / 1.05f;
                } else{
                    rb2.velocity = toThis.normalized * speed;
                }
            }
        } else{
            // A knock lasts one scaled second. Afterwards the fourth child is turned back on and
            // drag returns to 0.
            if (knockedTimer > 0){
                knockedTimer -= Time.deltaTime;
            } else{ 
                if (transform.childCount == 4){
                    transform.GetChild(3).gameObject.SetActive(true);
                }
                knocked = false;
                knockedTimer = 1;
                rb2.drag = 0;
            }
        }
    }
}

    /// <summary>
    /// Picks the exit door node from the enemy's current section that leads to the section closest
    /// to the player's, breaking ties by distance. For example, with the enemy in section 1, the
    /// player in 3, and nodes 1→2, 1→3 and 2→3, the first pass finds difference 0, so only node 1→3
    /// is kept.
    /// </summary>
    int firstCheck(){
        NodeInfo ni = doorNodes[0].GetComponent<NodeInfo>();
        int doorIndex = 0;
        
        int difference = 99999;
        float distance = 99999;
        for (int i = 0; i < doorNodes.Length; i++){
            ni = doorNodes[i].GetComponent<NodeInfo>();
            // The first pass finds the smallest section gap any exit from this section can reach.
            // The second pass then keeps only nodes with that gap.
            if (ni.fromSection == sf.section && Mathf.Abs(ni.toSection - psf.section) <= difference){
                difference = Mathf.Abs(ni.toSection - psf.section);
            }
        }
        
        for (int i = 0; i < doorNodes.Length; i++){
            ni = doorNodes[i].GetComponent<NodeInfo>();
            if (ni.fromSection == sf.section && Mathf.Abs(ni.toSection - psf.section) <= difference){
                // The <= test lets a later node win a tie in distance. If no node starts in the
                // enemy's section, index 0 is returned.
                if (distance >= (doorNodes[i].transform.position - transform.position).magnitude){
                    doorIndex = i;
                    distance = (doorNodes[i].transform.position - transform.position).magnitude;
                }
            }
        }

        // Within 8.6 units the enemy commits to the door, records the section it leads to, and
        // switches to inDoorCheck on later frames.
        if ((doorNodes[doorIndex].transform.position - transform.position).magnitude <= 8.6){
            wantedSection = doorNodes[doorIndex].GetComponent<NodeInfo>().toSection;
            inDoor = true;
        }

        return doorIndex;
    }

    /// <summary>
    /// Once inside a door, walks to the node nearest the enemy whose fromSection is the target
    /// section, which is the node on the far side. The choice is made once and then reused.
    /// </summary>
    int inDoorCheck(){
        NodeInfo ni = doorNodes[0].GetComponent<NodeInfo>();
        int doorIndex = 0;
        float distance = 99999;

        if (!throughDoorFound){
            for (int i = 0; i < doorNodes.Length; i++){
                if (doorNodes[i].GetComponent<NodeInfo>().fromSection == wantedSection){
                    if (distance >= (doorNodes[i].transform.position - transform.position).magnitude){
                        doorIndex = i;
                        distance = (doorNodes[i].transform.position - transform.position).magnitude;
                    }
                }
            }

            throughDoorFound = true;
        } else{
            doorIndex = lastNode;
        }

        // Within 8.6 units of the far-side node the passage counts as done, and the next frame
        // routes normally from the new section.
        if ((doorNodes[doorIndex].transform.position - transform.position).magnitude <= 8.6){
            inDoor = false;
        }

        lastNode = doorIndex;
        return doorIndex;
    }
}
