/*
 * Pauses and resumes play when the Cancel button is pressed. Pausing freezes Time.timeScale,
 * pauses audio, disables the player's aim script, shows the button panel and fades in the overlay
 * images. Resuming reverses each of these steps and also closes the options panel. The static
 * gameIsPaused flag is shared with other scripts such as PlayerEntry. LoadMenu resets static game
 * state and loads scene 0. Start must run first, since it caches the player components and the
 * fader Images that every other method uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseGame : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives the scene. Start and LoadMenu set it back to false.
    /// </summary>
    public static bool gameIsPaused;
    public GameObject[] faders = new GameObject[5];
    /// <summary>
    /// Filled by index in Start, one Image per fader. fadeIn and Resume then work only on these
    /// cached Images.
    /// </summary>
    private Image[] fIS = new Image[5];
    private string playerName = "Player";
    public GameObject buttonHolder;
    public GameObject quitCheckHolder;
    public OptionsMenu oM;

    private MouseFollow mf;
    private PlayerHealth ph;

    // Start is called before the first frame update
    void Start()
    {
        // Both lookups search by the name in playerName, so the scene's player object must carry
        // that name.
        mf = GameObject.Find(playerName).transform.GetChild(0).GetComponent<MouseFollow>();
        ph = GameObject.Find(playerName).GetComponent<PlayerHealth>();
        if (mf == null)
        {
            Debug.LogError("Couldn't find player of name " + playerName);
        }

        gameIsPaused = false;

        for (int i = 0; i < faders.Length; i++)
        {
            fIS[i] = faders[i].GetComponent<Image>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            if (gameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    public void Resume()
    {
        mf.enabled = true;

        quitCheckHolder.SetActive(false);

        AudioListener.pause = false;

        buttonHolder.SetActive(false);

        // Stopping the menu's slide first lets closeOptions snap the panel home. Clearing moving
        // keeps a later openOptions from being blocked.
        oM.moving = false;
        oM.StopAllCoroutines();

        oM.closeOptions();

        // Reset Faders

        // A fadeIn still running would turn them white again after the resume.
        StopAllCoroutines();
        for (int i = 0; i < fIS.Length; i++)
        {
            // Only alpha is zeroed and the RGB channels are kept, so faders that fadeIn turned
            // white stay white, just invisible.
            fIS[i].color = new Color(fIS[i].color.r, fIS[i].color.g, fIS[i].color.b, 0f);
        }

        // End

        Time.timeScale = 1f;
        gameIsPaused = false;
    }

    void Pause()
    {
        // A dead player cannot pause, so Cancel then does nothing and gameIsPaused stays false.
        if (!ph.dead)
        {
            mf.enabled = false;

            AudioListener.pause = true;

            buttonHolder.SetActive(true);

            StartCoroutine(fadeIn());

            gameIsPaused = true;
            // Scaled time stops here, which is why fadeIn and the options slides wait with
            // WaitForSecondsRealtime.
            Time.timeScale = 0f;
        }
    }

    IEnumerator fadeIn()
    {
        // Alpha climbs in steps of 0.1, one every 0.016 s of real time. Faders 1 and up go 0, 0.1,
        // 0.2 and so on, while fader 0 gets half, for example 0.45 where the others have 0.9.
        for (float i = 0; i < 1; i += 0.1f)
        {
            for (int j = 0; j < fIS.Length; j++)
            {
                if (j == 0)
                {
                    fIS[j].color = new Color(fIS[j].color.r, fIS[j].color.g, fIS[j].color.b, i / 2);
                }
                else
                {
                    fIS[j].color = new Color(fIS[j].color.r, fIS[j].color.g, fIS[j].color.b, i);
                }
            }

            yield return new WaitForSecondsRealtime(0.016f);
        }

        // After the loop, every fader except the first becomes opaque white, which replaces its
        // RGB too. Fader 0 keeps its last half alpha.
        for (int i = 0; i < fIS.Length; i++)
        {
            if (i != 0)
            {
                fIS[i].color = Color.white;
            }
        }
    }

    public void LoadMenu()
    {
        Time.timeScale = 1f;
        AudioListener.pause = false;

        // Reset all things

        ItemGenerator.times = 1;
        // These fields are static and survive LoadScene, so they are reset by hand.
        // TutorialChecker compares ItemGenerator.times with its wantedTimes, which defaults to 1.
        Burrow.burrowTimer = 0;
        PlayerHealth.health = 0;
        ActiveItem.currentCooldown = 0;
        // Until the menu loads, the zeroed health must not read as a death that stops time again.
        ph.enabled = false;

        // End

        gameIsPaused = false;

        // Clearing every flag means UpgradeManager.Start reapplies nothing in the next run.
        for (int i = 0; i < UpgradeManager.activeUpgrades.Length; i++)
        {
            UpgradeManager.activeUpgrades[i] = false;
        }

        SceneManager.LoadScene(0);
    }
    
    public void quitCheckOpen()
    {
        quitCheckHolder.SetActive(true);
    }

    public void quitCheckClose()
    {
        quitCheckHolder.SetActive(false);
    }

    public void Quit()
    {
        Application.Quit();
        Debug.Log("Would of quit if built");
    }
}
