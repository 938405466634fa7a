/*
 * Runs the exit door that starts the first level. When a "Player"-tagged collider enters its
 * trigger (only if door is true), Update takes control of the player. It walks the player toward a
 * point 10 units above the door and pans the camera onto the door, using unscaled time so this
 * works while paused. After 3 real seconds a coroutine calls loadFirstLevel, which resets the
 * static game state and loads scene 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstLevelDoor : MonoBehaviour{
    public bool door = true;
    private Transform[] doors = new Transform[2];
    private bool moving;
    private string playerName = "Player";
    private GameObject player;
    private MouseFollow mf;
    private PlayerShoot ps;
    private Camera pcamera;
    private PlayerMove pm;
    private Animator a;

    private void Start(){
        player = GameObject.Find(playerName);
        if (player == null){
            Debug.LogError("Couldn't find player of name " + playerName);
        }

        if (door){
            doors[0] = transform.GetChild(0);
            doors[1] = transform.GetChild(1);
        }


        pcamera = Camera.main;

        // The MouseFollow sits on the player's first child, not on the player itself.
        mf = player.transform.GetChild(0).GetComponent<MouseFollow>();
        pm = player.GetComponent<PlayerMove>();
        a = player.GetComponent<Animator>();
        ps = player.GetComponent<PlayerShoot>();
    }

    private void Update(){
        // Player input, shooting and mouse look stay disabled from here until the scene changes.
        // Nothing in this class turns them back on.
        if (moving){
            mf.enabled = false;
            pm.enabled = false;
            ps.enabled = false;
            a.SetBool("Moving", true);
            player.transform.position = Vector2.MoveTowards(player.transform.position,
                new Vector3(transform.position.x, transform.position.y + 10, 0), pm.speed * Time.unscaledDeltaTime);
            Vector2 v2 = Vector2.MoveTowards(pcamera.transform.position, transform.position,
                pm.speed * Time.unscaledDeltaTime);
            // Only x and y follow the door. The camera keeps its own z so it stays in front of the
            // scene.
            pcamera.transform.position = new Vector3(v2.x, v2.y, pcamera.transform.position.z);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision){
        if (door){
            if (collision.transform.tag == "Player"){
                moving = true;
                StartCoroutine(walkOut());
            }
        }
    }

    /// <summary>
    /// Static fields keep their values across scene loads, so every one is reset here before the
    /// new run starts. SceneSwitcher.LoadMainMenu resets the same set, so the two lists must change
    /// together.
    /// </summary>
    public void loadFirstLevel(){
        Time.timeScale = 1;
        AudioListener.pause = false;
        Burrow.burrowTimer = 0;
        ActiveItem.currentCooldown = 0;
        PlayerHealth.health = 0;
        ItemGenerator.times = 1;
        PauseGame.gameIsPaused = false;

        for (int i = 0; i < UpgradeManager.activeUpgrades.Length; i++){
            UpgradeManager.activeUpgrades[i] = false;
        }

        SceneManager.LoadScene(2);
    }

    IEnumerator walkOut(){
        // Uses real time, so the walk-out still ends if the game was paused meanwhile.
        yield return new WaitForSecondsRealtime(3);

        loadFirstLevel();
    }
}
