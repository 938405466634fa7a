/*
 * Static fade to the credits: each gameEnd call freezes time and raises the FadeOut image's alpha.
 * When the image is opaque, gameEnd sets FadeIn.fromBoss and loads CreditScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeadEnd : MonoBehaviour
{
    static Image whiteScreen;

    private void Start()
    {
        whiteScreen = GameObject.Find("FadeOut").GetComponent<Image>();
    }

    public static void gameEnd()
    {
        Time.timeScale = 0;
        if(whiteScreen.color.a < 1f)
        {
            // Unscaled delta is needed because timeScale is zero; at 0.4 per real second, reaching
            // full alpha takes about 2.5 seconds of calls.
            whiteScreen.color += new Color(0, 0, 0, 0.4f * Time.unscaledDeltaTime);
        }
        else
        {
            whiteScreen.color += new Color(0, 0, 0, 1f);
            FadeIn.fromBoss = true;
            UnityEngine.SceneManagement.SceneManager.LoadScene("CreditScene");
        }
        
    }
}
