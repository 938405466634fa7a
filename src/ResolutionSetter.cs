/*
 * Fills a resolution dropdown with the screen's distinct width-by-height modes and applies the one
 * chosen, while a toggle switches fullscreen. Static fields carry a first-run flag and the chosen
 * index across scene reloads. The first Start forces fullscreen and selects the last listed mode.
 * Later Starts restore the saved index and the current fullscreen state into the controls.
 * setResolution indexes into the array that Start builds.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionSetter : MonoBehaviour
{
    [Tooltip("Name of object that has TMP_Dropdown component attached")]
    public string resolutionDropDownName = "ResolutionDropper";

    [Tooltip("Name of object that has Toggle component attached")]
    public string fullscreenToggleName = "FullScreenToggler";

    private TMP_Dropdown resolutionDropdown;
    private Toggle toggler;
    private Resolution[] resolutions;

    /// <summary>
    /// Static, so only the first Start in the whole session takes the first-run branch.
    /// </summary>
    private static bool firstTime = true;
    private static int currentResIndex = 0;

    // Start is called before the first frame update
    void Start()
    {
        resolutionDropdown = GameObject.Find(resolutionDropDownName).GetComponent<TMP_Dropdown>();
        if (resolutionDropdown == null)
        {
            Debug.LogError("Could not find object with name \"" + resolutionDropDownName + "\" with TMP_Dropdown component attached");
        }

        toggler = GameObject.Find(fullscreenToggleName).GetComponent<Toggle>();
        if (toggler == null)
        {
            Debug.LogError("Could not find object with name \"" + fullscreenToggleName + "\" with Toggle component attached");
        }

        // Keeping only width and height drops the refresh rate, so Distinct merges modes that
        // differ only there. For example, 1920x1080 at 60 Hz and at 144 Hz become a single "1920 x
        // 1080" entry.
        resolutions = Screen.resolutions.Select(resolution => new Resolution { width = resolution.width, height = resolution.height }).Distinct().ToArray();

        resolutionDropdown.ClearOptions();

        List<string> options = new List<string>();

        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);

            // On the first run this records the index of the desktop's current mode. The dropdown
            // is still set to the last entry below, so the recorded index only matters if
            // setResolution does not replace it first.
            if (firstTime && resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
            {
                currentResIndex = i;
            }
        }

        resolutionDropdown.AddOptions(options);

        if (firstTime)
        {
            Screen.fullScreen = true;

            // Picks the last listed mode, and RefreshShownValue afterwards updates the caption.
            resolutionDropdown.value = resolutions.Length - 1;

            firstTime = false;
        }
        else
        {
            resolutionDropdown.value = currentResIndex;
            // Copies the real fullscreen state back into the toggle, because a fresh scene's
            // toggle would otherwise show its default.
            toggler.isOn = Screen.fullScreen;
        }

        resolutionDropdown.RefreshShownValue();
    }

    public void setResolution(int resolutionIndex)
    {
        // resolutionIndex must fall inside the array built in Start. Storing it lets the next
        // Start reselect the same entry.
        Resolution resolution = resolutions[resolutionIndex];
        currentResIndex = resolutionIndex;

        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    public void setFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
    }
}
