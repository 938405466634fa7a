/*
 * Switches the scene into its death state once the player's health reports death. It gets the
 * player, the three death-screen images, three AudioSources on this object, PeacfulStarter and the
 * player's MouseFollow in Start. From then on, every frame after death it mutes the first two
 * sources, enables the third, stops the peaceful fade and mouse look, freezes time once, and fades
 * the death screen in using unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathThemeStart : MonoBehaviour
{
    private string playerName = "Player";
    private PlayerHealth playerH;
    private GameObject deathButtonHolder;
    private Image[] faders = new Image[3];
    private bool stop = false;
    private AudioSource aS1;
    private AudioSource aS2;
    private AudioSource aS3;
    private PeacfulStarter ps;
    private MouseFollow mf;

    void Start(){
        playerH = GameObject.Find(playerName).GetComponent<PlayerHealth>();
        if (playerH == null){
            Debug.LogError("Couldn't find player of name " + playerName + "With PlayerHealth script attached");
        }
        // The death screen's first child holds the buttons, and its first three children are the
        // images that fade. The scene hierarchy must keep this order.
        deathButtonHolder = GameObject.Find("DeathScreenHolder").transform.GetChild(0).gameObject;
        faders[0] = deathButtonHolder.transform.GetChild(0).gameObject.GetComponent<Image>();
        faders[1] = deathButtonHolder.transform.GetChild(1).gameObject.GetComponent<Image>();
        faders[2] = deathButtonHolder.transform.GetChild(2).gameObject.GetComponent<Image>();
        aS1 = GetComponents<AudioSource>()[0];
        aS2 = GetComponents<AudioSource>()[1];
        aS3 = GetComponents<AudioSource>()[2];
        ps = GetComponent<PeacfulStarter>();
        mf = GameObject.Find(playerName).transform.GetChild(0).GetComponent<MouseFollow>();
    }

    // Update is called once per frame
    void Update(){
        // These lines run again every frame after death. Only the timeScale change is guarded, by
        // stop.
        if (playerH.dead){
            aS1.enabled = false;
            aS2.enabled = false;
            aS3.enabled = true;
            if (ps != null){ ps.enabled = false; }
            mf.enabled = false;
            // Freezing time happens only once, so a later change to timeScale is not overwritten
            // every frame.
            if (!stop){
                Time.timeScale = 0;
                stop = true;
            }
            deathButtonHolder.SetActive(true);
            // Alpha rises by 1 per real second, so the screen goes from clear to opaque in about
            // one second even with time frozen. Only faders[0] is checked, so all three images
            // must start at the same alpha.
            if (faders[0].color.a < 1){
                faders[0].color = faders[0].color + new Color(0, 0, 0, 1f * Time.unscaledDeltaTime);
                faders[1].color = faders[1].color + new Color(0, 0, 0, 1f * Time.unscaledDeltaTime);
                faders[2].color = faders[2].color + new Color(0, 0, 0, 1f * Time.unscaledDeltaTime);
            } else if (faders[0].color.a > 1){
                faders[0].color = Color.white;
                faders[1].color = Color.white;
                faders[2].color = Color.white;
            }
        }
    }
}
