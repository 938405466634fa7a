/*
 * Handles the door out of a room toward a random next level. When ItemRemover reports the room
 * done, it plays a sound once and slides its two door halves apart. A "Player"-tagged or layer-11
 * collider entering the trigger then starts the same scripted walk-out used by the other doors.
 * After 3 real seconds it loads a random build index between lowest and highest. These bounds are
 * static, so ToItemRoom sets them through setNewLevel before this scene loads, and they carry over
 * between scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevelDoor : MonoBehaviour{
    private Transform[] doors = new Transform[2];
    private GameObject itemRemover;
    private ItemRemover ir;
    private bool moving;
    private string playerName = "Player";
    private bool soundPlayed = false;
    private GameObject player;
    private MouseFollow mf;
    private PlayerShoot ps;
    private Camera pcamera;
    private PlayerMove pm;
    private Animator a;
    private AudioSource aS;
    /// <summary>
    /// Defaults to build indices 2 to 4 until setNewLevel is called.
    /// </summary>
    private static int lowest = 2;
    private static int highest = 4;

    private void Start(){
        itemRemover = GameObject.Find("ItemRemover");
        if (itemRemover == null){
            Debug.LogError("Couldn't find itemRemover of name ItemRemover");
        }

        ir = itemRemover.GetComponent<ItemRemover>();

        player = GameObject.Find(playerName);
        if (player == null){
            Debug.LogError("Couldn't find player of name " + playerName);
        }

        doors[0] = transform.GetChild(0);
        doors[1] = transform.GetChild(1);

        pcamera = Camera.main;

        mf = player.transform.GetChild(0).GetComponent<MouseFollow>();
        pm = player.GetComponent<PlayerMove>();
        a = player.GetComponent<Animator>();
        ps = player.GetComponent<PlayerShoot>();
        aS = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Both bounds are inclusive. The order is not checked, so newLowest must not exceed
    /// newHighest.
    /// </summary>
    public static void setNewLevel(int newLowest, int newHighest){
        lowest = newLowest;
        highest = newHighest;
    }

    private void OnTriggerEnter2D(Collider2D collision){
        if (collision.transform.tag == "Player" || collision.gameObject.layer == 11){
            // The trigger is ignored until the room is done. An overlap that began earlier only
            // counts once it is entered again.
            if (ir.roomDone){
                moving = true;
                StartCoroutine(walkOut());
            }
        }
    }

    private void Update(){
        if (ir.roomDone){
            // soundPlayed keeps the opening sound to a single play, even though roomDone stays
            // true every later frame.
            if (!soundPlayed){
                soundPlayed = true;
                aS.Play();
            }

            // The halves move apart at 2 units per real second until the left one reaches local x
            // −1.5. The right one moves by the same amount, so it is only as open as the left.
            if (doors[0].localPosition.x > -1.5f){
                doors[0].localPosition = new Vector3(doors[0].localPosition.x - 2 * Time.unscaledDeltaTime,
                    doors[0].localPosition.y, 0);
                doors[1].localPosition = new Vector3(doors[1].localPosition.x + 2 * Time.unscaledDeltaTime,
                    doors[1].localPosition.y, 0);
            }
        }


        // The player's controls stay off until the scene changes. The walk aims 10 units above the
        // door so the player keeps walking through it.
        if (moving){
            mf.enabled = false;
            pm.enabled = false;
            ps.enabled = false;
            a.SetBool("Moving", true);
            player.transform.position = Vector2.MoveTowards(player.transform.position,
                new Vector3(transform.position.x, transform.position.y + 10, 0), pm.speed * Time.unscaledDeltaTime);
            Vector2 v2 = Vector2.MoveTowards(pcamera.transform.position, transform.position,
                pm.speed * Time.unscaledDeltaTime);
            pcamera.transform.position = new Vector3(v2.x, v2.y, pcamera.transform.position.z);
        }
    }

    IEnumerator walkOut(){
        yield return new WaitForSecondsRealtime(3);

        // A pause taken during the walk ends with the room, so the next one starts running.
        Time.timeScale = 1;
        AudioListener.pause = false;

        // Random.Range with ints excludes its upper bound, so adding 1 makes highest reachable.
        // For example, bounds 3 and 4 give scene 3 or 4.
        SceneManager.LoadScene(Random.Range(lowest, highest + 1));
    }
}
