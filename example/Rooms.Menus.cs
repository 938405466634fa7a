// The host's menu scenes: the main menu, the pause menu added to a room, the credits, the tutorial and a
// minimal item room with its exit, laid out with the names the scripts look up.
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Rooms
{
    static GameObject MenuCamera()
    {
        GameObject cam = Make("Main Camera", new Vector3(0, 0, -10), null, typeof(Camera), typeof(AudioSource));
        cam.tag = "MainCamera";
        return cam;
    }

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
        MenuCamera().AddComponent<VolumeManager>().aM = new AudioMixer();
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
        GameObject cam = MenuCamera();
        cam.AddComponent<CreditThemeLooper>();
        cam.GetComponent<AudioSource>().clip = Clip(70);
        cam.GetComponent<AudioSource>().Play();
        GameObject canvas = MenuUi("CreditCanvas", null);
        MenuUi("Credits", canvas.transform, typeof(CreditsScroll)).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -600);
        MenuUi("Fade In", canvas.transform, typeof(Image), typeof(FadeIn)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Make("Menu", null, typeof(SceneSwitcher));
        MenuFonts();
    }

    /// <summary>The tutorial: the player in the room with TutorialAni and the first level's door above.</summary>
    public static void Tutorial()
    {
        MenuCamera();
        Make("Clones", null);
        Make("Difficulty", null, typeof(DifficutlyManagement));
        Player(new Vector3(0, -2));
        Hud(false);
        Make("TutorialAnimation", null, typeof(TutorialAni));
        GameObject door = Door("FirstLevelDoor", new Vector3(0, 5), -0.5f, 0.5f, typeof(BoxCollider2D), typeof(FirstLevelDoor));
        door.GetComponent<BoxCollider2D>().isTrigger = true;
        door.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
    }

    /// <summary>
    /// A minimal item room to leave by: the player below three upgrade slots (worlds 1 to 3, each with a
    /// popup holding icon, title and description), ItemRemover, the music started by IRSongStarter, and
    /// ItemExitDoor above.
    /// </summary>
    public static void ItemRoomExit()
    {
        MenuCamera();
        Make("Clones", null);
        Make("Difficulty", null, typeof(DifficutlyManagement));
        Player(new Vector3(0, -3));
        Hud(false);
        Make("Music", null, typeof(AudioSource), typeof(IRSongStarter)).GetComponent<AudioSource>().clip = Clip(60);
        var upgrades = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            upgrades[i] = Make("Upgrade", new Vector3(3 * i - 3, 0), null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(ItemGenerator));
            upgrades[i].tag = "Upgrade";
            upgrades[i].GetComponent<ItemGenerator>().icons = Icons();
            Set(upgrades[i].GetComponent<ItemGenerator>(), "worldIndex", i + 1);
            Make("Shadow", upgrades[i].transform);
            GameObject popup = MenuUi("Popup", MenuUi("PopupCanvas", upgrades[i].transform).transform);
            MenuUi("Icon", popup.transform, typeof(Image));
            MenuUi("Title", popup.transform, typeof(Text));
            MenuUi("Description", popup.transform, typeof(Text));
        }
        Set(Make("ItemRemover", null, typeof(AudioSource), typeof(ItemRemover)).GetComponent<ItemRemover>(), "upgrades", upgrades);
        GameObject door = Door("ItemExitDoor", new Vector3(0, 5), -0.5f, 0.5f, typeof(BoxCollider2D), typeof(AudioSource), typeof(NextLevelDoor));
        door.GetComponent<BoxCollider2D>().isTrigger = true;
        door.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
        door.GetComponent<AudioSource>().clip = Clip(1);
    }
}
