/*
 * Drives the door that leads from a cleared combat room to the item room. Start uses the current
 * build index to choose the range of levels that may follow. Once LevelEndChecker on "Enemies"
 * reports the room clear, Update counts scaled time, plays a sound once and opens the door halves.
 * A "Player"-tagged or layer-11 collider entering the trigger then starts the scripted walk-out.
 * After 3 real seconds it hands the level range to NextLevelDoor and the elapsed time to
 * IRSongStarter, then loads "ItemRoom".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToItemRoom : MonoBehaviour{
    public bool first = true;
    private int lowestChance = 2;
    private int highestChance = 4;
    private Transform[] doors = new Transform[2];
    private string playerName = "Player";
    private float timePassed = 0;
    private bool moving;
    private bool soundPlayed = false;
    private LevelEndChecker enemyHolder;
    private GameObject player;
    private MouseFollow mf;
    private PlayerShoot ps;
    private Camera pcamera;
    private PlayerMove pm;
    private Animator a;
    private AudioSource aS;

    private void Start(){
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

        // The next-level range is derived from the build index. Scenes 11 and 12 both lead only to
        // 13. For a first door, scene 2 gives 3–4, and scene 5 gives 7–8. Any other door in scene
        // 5 gives 6–7.
        int currentScene = SceneManager.GetActiveScene().buildIndex;

        if (currentScene == 11 || currentScene == 12){
            lowestChance = 13;
            highestChance = 13;
        } else if (first){
            if (currentScene == 2){
                lowestChance = currentScene + 1;
                highestChance = currentScene + 2;
            } else{
                lowestChance = currentScene + 2;
                highestChance = currentScene + 3;
            }
        } else{
            lowestChance = currentScene + 1;
            highestChance = currentScene + 2;
        }

        enemyHolder = GameObject.Find("Enemies").GetComponent<LevelEndChecker>();
        if (enemyHolder == null){
            Debug.LogError("Couldn't find enemy holder of name Enemies with LevelEndCheck script attached");
        }

        // Start looks up the player, camera and player components a second time. The second door
        // lookup takes the children in reverse, so doors[0] ends up as child 1 and doors[1] as
        // child 0.
        player = GameObject.Find(playerName);
        if (player == null){
            Debug.LogError("Couldn't find player of name " + playerName);
        }

        doors[0] = transform.GetChild(1);
        doors[1] = transform.GetChild(0);

        pcamera = Camera.main;

        mf = player.transform.GetChild(0).GetComponent<MouseFollow>();
        pm = player.GetComponent<PlayerMove>();
        a = player.GetComponent<Animator>();
        ps = player.GetComponent<PlayerShoot>();
    }

    private void Update(){
        if (enemyHolder.levelDone){
            // Counts scaled seconds since the room was cleared. This becomes the item room music's
            // start offset, so the song picks up where it would be.
            timePassed = timePassed + Time.deltaTime;
            if (!soundPlayed){
                soundPlayed = true;
                aS.Play();
            }

            // Opens at 2 units per real second until doors[0] reaches local x −1.5.
            if (doors[0].localPosition.x > -1.5f){
                doors[0].localPosition = new Vector3(doors[0].localPosition.x - 2 * Time.unscaledDeltaTime,
                    doors[0].localPosition.y, 0);
                doors[1].localPosition = new Vector3(doors[1].localPosition.x + 2 * Time.unscaledDeltaTime,
                    doors[1].localPosition.y, 0);
            }
        }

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

    private void OnTriggerEnter2D(Collider2D collision){
        // The door only counts as an exit once all enemies are gone.
        if (enemyHolder.levelDone){
            if (collision.transform.tag == "Player" || collision.gameObject.layer == 11){
                moving = true;
                StartCoroutine(walkOut());
            }
        }
    }

    IEnumerator walkOut(){
        yield return new WaitForSecondsRealtime(3);

        // This must run before the scene loads, because NextLevelDoor in the item room reads these
        // static bounds.
        NextLevelDoor.setNewLevel(lowestChance, highestChance);
        IRSongStarter.startTime = timePassed;
        // A pause taken during the walk ends with the room, so the item room starts running.
        Time.timeScale = 1;
        AudioListener.pause = false;
        SceneManager.LoadScene("ItemRoom");
    }
}
