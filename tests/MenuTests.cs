/*
 * These tests cover the main menu, pause menu, options panel and credits scenes through the
 * FlowTest helpers. UI handlers are called directly with the values a widget would pass, after the
 * widget's own state has been set. Difficulty, volume, resolution and pause flags are static or
 * engine-wide, so a choice made in one menu load is expected to show when the menu loads again,
 * even after a combat room in between. Quitting is observed through EngineLoop.quit.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : FlowTest
{
    static void Menu()
    {
        Load("MainMenu", Rooms.MainMenu);
        // One short run lets the menu's start-up code fill the dropdowns and toggles before they
        // are read.
        Run(0.1f);
    }

    /// <summary>As a dropdown does: shows the choice, then calls its handler with it.</summary>
    static void Pick(string dropdown, Action<int> handler, int index)
    {
        // The value is set first so the dropdown shows the choice; the handler gets the index
        // directly.
        Find<TMP_Dropdown>(dropdown).value = index;
        handler(index);
    }

    /// <summary>As the music toggle does: flips, then calls VolumeFinder.</summary>
    static void ToggleMusic(bool on)
    {
        Find<Toggle>("MusicToggler").isOn = on;
        Find<VolumeFinder>("MusicToggler").startToggleMusic();
    }

    static float MusicDb()
    {
        // The mixer's "musicVol" is read in decibels: 0 with music on and -80 with it off, as the
        // volume tests assert.
        Find<VolumeManager>("Main Camera").aM.GetFloat("musicVol", out float db);
        return db;
    }

    static void Press(string button)
    {
        Input.SetButton(button, true);
        // The button is held for one 0.02 s frame, then 0.5 s lets the fades and slides it starts
        // finish.
        Run(0.02f);
        Input.SetButton(button, false);
        Run(0.5f);
    }

    static float OptionsY() => Find<RectTransform>("Options").anchoredPosition.y;

    [Fact]
    public void StartButtonLoadsTheTutorial()
    {
        Menu();
        Find<SceneSwitcher>("Menu").startGame();
        Assert.Equal("Tutorial", RunOut(Rooms.Tutorial).name);
    }

    [Fact]
    public void MenuButtonsOpenCreditsNotAsFromTheBossResetTheRunAfterDeathAndQuit()
    {
        Menu();
        // Set beforehand to show that opening credits from the menu clears it.
        FadeIn.fromBoss = true;
        Find<SceneSwitcher>("Menu").LoadCredits();
        Assert.Equal("CreditScene", RunOut(Rooms.CreditScene).name);
        Assert.False(FadeIn.fromBoss);

        // A DeathMenu object with a SceneSwitcher is added so the death screen's main-menu button
        // can be called after 999 damage kills the player.
        StartedCombatRoom(() => Rooms.Make("DeathMenu", null, typeof(SceneSwitcher)));
        Find<PlayerHealth>("Player").damagePlayer(999);
        Run(0.1f);
        MidRun();
        Find<SceneSwitcher>("DeathMenu").LoadMainMenu();
        RunOut(Rooms.MainMenu);
        // After MidRun, this checks that going back to the main menu reset the run.
        AssertNewRun(0);

        Find<SceneSwitcher>("Menu").exitGame();
        Assert.True(EngineLoop.quit);
    }

    [Fact]
    public void ChosenDifficultySetsItsDescriptionAndThePlayersHealthAndDamage()
    {
        Menu();
        // Index 1 is the default difficulty; index 2 is Easy and index 3 gives "Massive" health
        // and damage.
        Assert.Equal(1, Find<TMP_Dropdown>("DifficultyDropper").value);
        Assert.Equal("The intended experience", Find<TMP_Text>("Description").text);

        Pick("DifficultyDropper", Find<DifficutlyManagement>("Difficulty").setDifficulty, 2);
        Assert.Equal(DifficutlyManagement.difficulties.Easy, DifficutlyManagement.currentDifficulty);
        Assert.Equal("Extra player health and damage", Find<TMP_Text>("Description").text);

        StartedCombatRoom();
        // On Easy the player's max health and health bar are both 120, and the shot damage
        // multiplier is 19.
        Assert.Equal(120, Find<PlayerHealth>("Player").maxHealth);
        Assert.Equal(120, Find<Slider>("PHealthBar").maxValue);
        Assert.Equal(19, Find<PlayerShoot>("Player").damageMultiplier);
    }

    [Fact]
    public void ResolutionDropdownListsEachSizeOnceAndSetsTheScreen()
    {
        Menu();
        // Each size appears once, smallest first, and the current screen size is the one shown.
        Assert.Equal(new[] { "1280 x 720", "1600 x 900", "1920 x 1080" }, Find<TMP_Dropdown>("ResolutionDropper").options.Select(o => o.text));
        Assert.Equal("1920 x 1080", Find<TMP_Dropdown>("ResolutionDropper").shownText);

        // Fullscreen is turned off first so the screen tuple shows windowed mode at the picked
        // size.
        Find<Toggle>("FullScreenToggler").isOn = false;
        Find<ResolutionSetter>("Menu").setFullscreen(false);
        Pick("ResolutionDropper", Find<ResolutionSetter>("Menu").setResolution, 1);
        Assert.Equal((1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen));
    }

    [Fact]
    public void FirstResolutionMenuGoesFullscreenAndWhenOpenedAgainShowsTheScreen()
    {
        Screen.fullScreen = false;
        Menu();
        // The first menu load forces fullscreen; the second load must show the toggle as it was
        // left, off, instead of forcing it again.
        Assert.True(Screen.fullScreen);
        Find<Toggle>("FullScreenToggler").isOn = false;
        Find<ResolutionSetter>("Menu").setFullscreen(false);

        Menu();
        Assert.Equal("1920 x 1080", Find<TMP_Dropdown>("ResolutionDropper").shownText);
        Assert.False(Find<Toggle>("FullScreenToggler").isOn);
    }

    [Fact]
    public void VolumeSliderSetsTheListenerAndTheMusicToggleTheMixer()
    {
        Menu();
        Assert.Equal(0, MusicDb());
        Find<Slider>("VolumeSlider").value = 0.3f;
        ToggleMusic(false);
        // One frame lets the slider and toggle changes reach the listener and mixer.
        Run(0.02f);

        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(-80, MusicDb());
    }

    [Fact]
    public void MenuOpenedAgainShowsTheKeptDifficultyResolutionAndVolume()
    {
        Menu();
        Pick("DifficultyDropper", Find<DifficutlyManagement>("Difficulty").setDifficulty, 3);
        Pick("ResolutionDropper", Find<ResolutionSetter>("Menu").setResolution, 0);
        Find<Slider>("VolumeSlider").value = 0.5f;
        ToggleMusic(false);
        Run(0.1f);
        // A combat room is loaded between the two menus so the choices must survive a scene
        // change.
        StartedCombatRoom();
        Menu();

        Assert.Equal(3, Find<TMP_Dropdown>("DifficultyDropper").value);
        Assert.Equal("Massive player health and damage", Find<TMP_Text>("Description").text);
        Assert.Equal("1280 x 720", Find<TMP_Dropdown>("ResolutionDropper").shownText);
        Assert.Equal(0.5f, Find<Slider>("VolumeSlider").value);
        Assert.False(Find<Toggle>("MusicToggler").isOn);
        Assert.Equal(-80, MusicDb());
    }

    [Fact]
    public void MusicToggleBeforeTheMenuStartsIsIgnored()
    {
        Load("MainMenu", Rooms.MainMenu);
        // No Run has happened yet, so the toggle handler fires before the menu has started; the
        // toggle must be left on and musicOn true.
        ToggleMusic(false);
        Run(0.1f);
        Assert.True(VolumeManager.musicOn);
        Assert.True(Find<Toggle>("MusicToggler").isOn);
    }

    [Fact]
    public void CancelPausesWithButtonSoundsAndResumes()
    {
        StartedCombatRoom(Rooms.PauseMenu);
        var pause = Find<PauseGame>("PauseCanvas");
        Press("Cancel");

        Assert.True(PauseGame.gameIsPaused);
        // The tuple checks time scale, audio pause and the pause buttons together.
        Assert.Equal((0f, true, true), (Time.timeScale, AudioListener.pause, pause.buttonHolder.activeSelf));
        // faders[0] fades to roughly half alpha, while faders[4] becomes opaque white.
        Assert.InRange(pause.faders[0].GetComponent<Image>().color.a, 0.4f, 0.5f);
        Assert.Equal(Color.white, pause.faders[4].GetComponent<Image>().color);
        Assert.False(Find<MouseFollow>("Aim").enabled);
        var sounds = Find<AudioSource>("PauseCanvas");
        Find<ButtonSounds>("PauseCanvas").click();
        Assert.True(sounds.isPlaying);
        Run(0.2f);
        // The click sound is short enough to be over within 0.2 s.
        Assert.False(sounds.isPlaying);

        Press("Cancel");
        Assert.False(PauseGame.gameIsPaused);
        Assert.Equal((1f, false, false), (Time.timeScale, AudioListener.pause, pause.buttonHolder.activeSelf));
        Assert.Equal(0, pause.faders[4].GetComponent<Image>().color.a);
        Assert.True(Find<MouseFollow>("Aim").enabled);

        // Resumed before the fade ends, the faders stay clear.
        Input.SetButton("Cancel", true);
        Run(0.02f);
        Input.SetButton("Cancel", false);
        Run(0.04f);
        // This unpauses 0.06 s after pausing, while the faders are still fading in; they must end
        // clear rather than keep fading.
        Press("Cancel");
        Assert.False(PauseGame.gameIsPaused);
        Assert.Equal(0, pause.faders[4].GetComponent<Image>().color.a);
    }

    [Fact]
    public void PauseIsRefusedWhileDead()
    {
        StartedCombatRoom(Rooms.PauseMenu);
        // 999 damage kills the player, so Cancel must then change neither the pause flag, the
        // audio pause nor the buttons.
        Find<PlayerHealth>("Player").damagePlayer(999);
        Run(0.1f);
        Press("Cancel");

        Assert.False(PauseGame.gameIsPaused);
        Assert.False(AudioListener.pause);
        Assert.False(Find<PauseGame>("PauseCanvas").buttonHolder.activeSelf);
    }

    [Fact]
    public void OptionsSlideOnAndOffIgnoringASecondOpenWhileSlidingAndResumeSendsThemHome()
    {
        StartedCombatRoom(Rooms.PauseMenu);
        Press("Cancel");
        var options = Find<OptionsMenu>("Options");
        options.openOptions();
        Run(0.02f);
        // Called 0.02 s into the slide, this second open is ignored, so the panel arrives at the
        // open y of -230 rather than turning back.
        options.openOptions();
        Run(0.5f);
        Assert.Equal(-230, OptionsY());
        options.openOptions();
        Run(0.5f);
        Assert.Equal(105, OptionsY());

        // Reopened and resumed 0.1 s into the slide, the panel must snap back to 105 with moving
        // cleared.
        options.openOptions();
        Run(0.1f);
        Press("Cancel");
        Assert.Equal(105, OptionsY());
        Assert.False(options.moving);

        Menu();
        Find<OptionsMenu>("Options").openOptions();
        Run(0.5f);
        // In the main menu the panel opens at -185 and closes to 225, and Escape alone closes it.
        Assert.Equal(-185, OptionsY());
        Input.SetKey(KeyCode.Escape, true);
        Run(0.5f);
        Assert.Equal(225, OptionsY());
    }

    [Fact]
    public void QuitCheckOpensAndClosesAndMainMenuResetsTheRun()
    {
        StartedCombatRoom(Rooms.PauseMenu);
        Press("Cancel");
        MidRun();
        var pause = Find<PauseGame>("PauseCanvas");
        // Opens and closes the quit check, then Quit and LoadMenu are each checked from the paused
        // state.
        pause.quitCheckOpen();
        Assert.True(pause.quitCheckHolder.activeSelf);
        pause.quitCheckClose();
        Assert.False(pause.quitCheckHolder.activeSelf);
        pause.Quit();
        Assert.True(EngineLoop.quit);

        pause.LoadMenu();
        RunOut(Rooms.MainMenu);
        AssertNewRun(0);
    }

    [Fact]
    public void CreditsAfterTheBossScrollClearTheWhiteFadeAndLoopTheTheme()
    {
        FadeIn.fromBoss = true;
        // A zero time scale is set to show the credits scene restores it to 1.
        Time.timeScale = 0;
        Load("CreditScene", Rooms.CreditScene);
        Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        // Coming from the boss, the fade starts nearly opaque and is removed by 60 s, when the
        // credits have scrolled to y of about 1200.
        Assert.True(Find<Image>("Fade In").color.a > 0.9f);

        Run(60);
        Assert.Null(Find("Fade In"));
        Assert.InRange(Find<RectTransform>("Credits").anchoredPosition.y, 1200, 1201);
        var theme = Find<AudioSource>("Main Camera");
        Assert.True(theme.isPlaying);
        // At 60 s the theme is about 2 s into its clip, so it restarted rather than stopping.
        Assert.InRange(theme.time, 1.9f, 2.3f);
    }

    [Fact]
    public void CreditsNotAfterTheBossDropTheFaderAtOnce()
    {
        Load("CreditScene", Rooms.CreditScene);
        Run(0.02f);
        // Without fromBoss, the fader is already gone after one 0.02 s frame.
        Assert.Null(Find("Fade In"));
    }

    [Fact]
    public void TextUnblurSetsTheFontsToPointFiltering()
    {
        Menu();
        // Every font listed in TextUnblur must sample its texture with point filtering.
        Assert.All(Find<TextUnblur>("TextUnblur").fonts, f => Assert.Equal(FilterMode.Point, f.material.mainTexture.filterMode));
    }
}
