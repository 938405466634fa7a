/*
 * Button handlers for leaving or changing scenes, resetting shared static state where a new run
 * begins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour{
    public void startGame(){
        SceneManager.LoadScene("Tutorial");
    }

    public void LoadMainMenu(){
        // Unpauses time and audio and clears the static fields that survive scene loads. The list
        // matches FirstLevelDoor.loadFirstLevel.
        Time.timeScale = 1;
        AudioListener.pause = false;
        ItemGenerator.times = 1;
        Burrow.burrowTimer = 0;
        PlayerHealth.health = 0;
        ActiveItem.currentCooldown = 0;
        PauseGame.gameIsPaused = false;
        
        for (int i = 0; i < UpgradeManager.activeUpgrades.Length; i++){
            UpgradeManager.activeUpgrades[i] = false;
        }

        SceneManager.LoadScene(0);
    }


    public void LoadCredits(){
        FadeIn.fromBoss = false;
        SceneManager.LoadScene("CreditScene");
    }

    public void exitGame(){
        // Application.Quit has no effect in the editor, so only the log line shows there.
        Application.Quit();
        Debug.Log("Would of quit if built");
    }
}
