// The host's menu scenes: the main menu, the pause menu added to a room, the credits and the tutorial,
// laid out with the names the scripts look up.
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Rooms
{
    static GameObject MenuUi(string name, Transform parent, params System.Type[] components)
    {
        var types = new System.Type[components.Length + 1];
        types[0] = typeof(RectTransform);
        components.CopyTo(types, 1);
        return Make(name, parent, types);
    }

    /// <summary>The font holder: TextUnblur with two fonts.</summary>
    static void MenuFonts() => Make("TextUnblur", null, typeof(TextUnblur)).GetComponent<TextUnblur>().fonts = new[] { new Font(), new Font() };

    /// <summary>The options panel at its rest position, slid by OptionsMenu.</summary>
    static OptionsMenu OptionsPanel(Transform parent, Vector2 rest, bool inMainMenu)
    {
        GameObject panel = MenuUi("Options", parent, typeof(OptionsMenu));
        panel.GetComponent<RectTransform>().anchoredPosition = rest;
        panel.GetComponent<OptionsMenu>().inMainMenu = inMainMenu;
        return panel.GetComponent<OptionsMenu>();
    }

    /// <summary>
    /// The main menu: the camera holds VolumeManager with its mixer; Difficulty holds the difficulty
    /// tables; Menu holds the buttons' SceneSwitcher and ResolutionSetter; the options panel holds the
    /// difficulty, resolution, fullscreen, volume and music controls.
    /// </summary>
    public static void MainMenu()
    {
        MainCamera().AddComponent<VolumeManager>().aM = new AudioMixer();
        Make("Difficulty", null, typeof(DifficutlyManagement)).GetComponent<DifficutlyManagement>().inMainMenu = true;
        Make("Menu", null, typeof(SceneSwitcher), typeof(ResolutionSetter));
        Transform panel = OptionsPanel(MenuUi("MenuCanvas", null).transform, new Vector2(0, 225), true).transform;
        MenuUi("DifficultyDropper", panel, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>().AddOptions(new() { "Nightmare", "Classic", "Easy", "Super Easy" });
        MenuUi("Description", panel, typeof(TMP_Text));
        MenuUi("ResolutionDropper", panel, typeof(TMP_Dropdown));
        MenuUi("FullScreenToggler", panel, typeof(Toggle)).GetComponent<Toggle>().isOn = true;
        MenuUi("VolumeSlider", panel, typeof(Slider));
        MenuUi("MusicToggler", panel, typeof(Toggle), typeof(VolumeFinder)).GetComponent<Toggle>().isOn = true;
        MenuFonts();
    }

    /// <summary>
    /// The pause menu added to a room: PauseCanvas holds PauseGame and the buttons' sounds; its Buttons
    /// (off) hold the five faders, its QuitCheck (off) the quit question, and the options panel.
    /// </summary>
    public static void PauseMenu()
    {
        GameObject canvas = MenuUi("PauseCanvas", null, typeof(AudioSource), typeof(ButtonSounds), typeof(PauseGame));
        canvas.GetComponent<AudioSource>().playOnAwake = false;
        var sounds = canvas.GetComponent<ButtonSounds>();
        sounds.hoverSound = Clip(0.1f);
        sounds.clickSound = Clip(0.1f);
        var pause = canvas.GetComponent<PauseGame>();
        pause.buttonHolder = MenuUi("Buttons", canvas.transform);
        string[] parts = { "Backdrop", "Resume", "OptionsButton", "MenuButton", "QuitButton" };
        for (int i = 0; i < parts.Length; i++)
        {
            pause.faders[i] = MenuUi(parts[i], pause.buttonHolder.transform, typeof(Image));
        }
        pause.buttonHolder.SetActive(false);
        pause.quitCheckHolder = MenuUi("QuitCheck", canvas.transform);
        pause.quitCheckHolder.SetActive(false);
        pause.oM = OptionsPanel(canvas.transform, new Vector2(231, 105), false);
    }

    /// <summary>
    /// The credits: the camera plays the 70 s theme from the start with CreditThemeLooper, Credits
    /// scrolls, and the white "Fade In" overlay holds FadeIn.
    /// </summary>
    public static void CreditScene()
    {
        GameObject cam = MainCamera();
        cam.AddComponent<CreditThemeLooper>();
        cam.GetComponent<AudioSource>().clip = Clip(70);
        GameObject canvas = MenuUi("CreditCanvas", null);
        MenuUi("Credits", canvas.transform, typeof(CreditsScroll)).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -600);
        MenuUi("Fade In", canvas.transform, typeof(Image), typeof(FadeIn)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Make("Menu", null, typeof(SceneSwitcher));
        MenuFonts();
    }

    /// <summary>The tutorial: the player in the room with TutorialAni and the first level's door above.</summary>
    public static void Tutorial()
    {
        Basics(false);
        Player(new Vector3(0, -2));
        Hud(false);
        Make("TutorialAnimation", null, typeof(TutorialAni));
        Exit("FirstLevelDoor", new Vector3(0, 5), -0.5f, 0.5f, typeof(FirstLevelDoor));
    }
}
