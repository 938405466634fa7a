/*
 * Slides an options panel up and down between a hidden resting position and an on-screen position.
 * The slides run as coroutines that wait in real time, so they still move while Time.timeScale is
 * zero. The public moving flag is true while a slide runs and blocks any new one. closeOptions
 * snaps the panel home without animation, and PauseGame clears moving and stops these coroutines
 * before calling it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionsMenu : MonoBehaviour
{
    public bool inMainMenu;
    public bool moving;
    private bool optionsOpen;
    private RectTransform rt;

    /// <summary>
    /// Resting anchored position. When inMainMenu is set, Start swaps it and wantedPosY for
    /// main-menu values, so neither is final until Start has run.
    /// </summary>
    private Vector3 defaultPos = new Vector3(231, 105, 0);
    private float wantedPosY = -230;

    // Start is called before the first frame update
    void Start()
    {
        rt = GetComponent<RectTransform>();

        if (inMainMenu)
        {
            defaultPos = new Vector3(0, 225, 0);
            wantedPosY = -185;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape closes the panel only in the main menu. In the game scene, PauseGame.Resume
        // closes it instead.
        if (!moving && inMainMenu && optionsOpen && Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(slideOffScreen());
            optionsOpen = false;
        }
    }

    public void openOptions()
    {
        if (!moving)
        {
            if (!optionsOpen)
            {
                StartCoroutine(slideOnScreen());
                optionsOpen = true;
            }
            else
            {
                StartCoroutine(slideOffScreen());
                optionsOpen = false;
            }
        }
    }

    public void closeOptions()
    {
        rt.anchoredPosition = defaultPos;
        optionsOpen = false;
    }

    IEnumerator slideOnScreen()
    {
        moving = true;
        while (rt.anchoredPosition.y > wantedPosY)
        {
            // Screen.height / 45 is integer division, so each step is a whole number of units, for
            // example 24 at a height of 1080. The last step can overshoot, which is why the loop
            // is followed by a clamp to wantedPosY.
            rt.anchoredPosition = rt.anchoredPosition - new Vector2(0, Screen.height / 45);
            // A realtime wait keeps the slide going while the game is paused. A coroutine resumes
            // at most once per frame, so the frame rate also limits the pace.
            yield return new WaitForSecondsRealtime(0.006f);
        }
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, wantedPosY);
        moving = false;
    }
    IEnumerator slideOffScreen()
    {
        moving = true;
        while (rt.anchoredPosition.y < defaultPos.y)
        {
            rt.anchoredPosition = rt.anchoredPosition + new Vector2(0, Screen.height / 45);
            yield return new WaitForSecondsRealtime(0.006f);
        }
        rt.anchoredPosition = defaultPos;
        moving = false;
    }
}
