/*
 * Plays the level-start entrance. Start switches off the player's aim, movement and shooting
 * scripts and places the player and the camera inside the hatch below this object. Update moves
 * both toward a point above the hatch at the player's move speed in unscaled time, then turns the
 * scripts back on when the player arrives. Once the player passes a height threshold, the two
 * doors slide open and the sound plays once. gameStarted becomes true when the doors are fully
 * open.
 */
using UnityEngine;

public class PlayerEntry : MonoBehaviour
{
    private string playerName = "Player";
    private Vector3 wantedPos;
    private bool done;
    private GameObject player;
    private MouseFollow mf;
    private PlayerShoot ps;
    private Camera pcamera;
    private PlayerMove pm;
    private Animator a;
    private Transform[] doors = new Transform[2];
    [HideInInspector]
    public bool gameStarted;
    private AudioSource aS;
    private bool soundPlayed;

    // Start is called before the first frame update
    void Start()
    {
        // Half a unit right and 1.5 up from the hatch. The two-argument Vector3 sets z to 0. The
        // player starts at the same x, so the move is straight up from 7 units below.
        wantedPos = new Vector3(transform.position.x + 0.5f, transform.position.y + 1.5f);
        // Get player
        player = GameObject.Find(playerName);
        if (player == null)
        {
            Debug.LogError("Couldn't find player of name " + playerName);
        }

        // Get doors
        doors[0] = transform.GetChild(0);
        // Child 0 and child 1 are the two doors. Opening moves child 0 up to local x 0 and child 1
        // down to local x 1.
        doors[1] = transform.GetChild(1);

        // Get camera
        pcamera = Camera.main;

        //Get Script
        mf = player.transform.GetChild(0).GetComponent<MouseFollow>();
        pm = player.GetComponent<PlayerMove>();
        a = player.GetComponent<Animator>();
        ps = player.GetComponent<PlayerShoot>();

        //Get audio
        aS = GetComponent<AudioSource>();

        // Turn off scripts
        mf.enabled = false;
        pm.enabled = false;
        ps.enabled = false;

        // Turn on animation
        a.SetBool("Moving", true);

        // Put player in hatch
        player.transform.position = new Vector3(transform.position.x + 0.5f, transform.position.y - 7, 0);

        // Put camera in hatch
        pcamera.transform.position = new Vector3(transform.position.x + 0.5f, transform.position.y + 3, pcamera.transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        // Frames with an unscaled delta of two seconds or more are skipped, so one long hitch
        // cannot move the player and camera in a single jump.
        if (Time.unscaledDeltaTime < 2f)
        {
            if (!done && player.transform.position != wantedPos)
            {
                // Unscaled time keeps the entrance running even when Time.timeScale is 0. The
                // Vector2 result converts back with z 0.
                player.transform.position = Vector2.MoveTowards(player.transform.position, wantedPos, pm.speed * Time.unscaledDeltaTime);

                // The camera chases the player's new position at the same speed and keeps its own
                // z.
                Vector2 newPos = Vector2.MoveTowards(pcamera.transform.position, player.transform.position, pm.speed * Time.unscaledDeltaTime);
                pcamera.transform.position = new Vector3(newPos.x, newPos.y, pcamera.transform.position.z);
            }
            else if (!done)
            {
                // This branch runs once, on arrival, and hands control back.
                done = true;
                // If the game is paused on arrival, aim stays off and PauseGame.Resume turns it on
                // later.
                if (!PauseGame.gameIsPaused)
                {
                    mf.enabled = true;
                }
                pm.enabled = true;
                ps.enabled = true;

                // Stop Animation
                a.SetBool("Moving", false);
            }

            // The threshold is 1.2 times wantedPos.y. For example, a target y of -5 makes the
            // doors start opening once the player rises above -6.
            if (player.transform.position.y > wantedPos.y + wantedPos.y / 5)
            {
                if (!soundPlayed)
                {
                    soundPlayed = true;
                    aS.Play();
                }

                // Open Hatch
                if (doors[0].localPosition.x < 0)
                {
                    // The doors move in opposite directions at 2 local units per real second.
                    doors[0].localPosition = new Vector3(doors[0].localPosition.x + 2 * Time.unscaledDeltaTime, doors[0].localPosition.y, 0);
                    doors[1].localPosition = new Vector3(doors[1].localPosition.x - 2 * Time.unscaledDeltaTime, doors[1].localPosition.y, 0);
                }
                else
                {
                    gameStarted = true;
                    // The last step can overshoot, so both doors are snapped to their end
                    // positions. This branch repeats every frame after the doors are open.
                    doors[0].localPosition = new Vector3(0, doors[0].localPosition.y, 0);
                    doors[1].localPosition = new Vector3(1, doors[1].localPosition.y, 0);
                }
            }
        }
    }
}
