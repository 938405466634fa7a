/*
 * Tests for clearing combat rooms, opening exit doors, and moving between scenes. Each test lays
 * out a scene, drives the frame loop with timed runs and a held "Vertical" axis, then checks door
 * positions, music, and the static state that picks the next level. FlowTest resets the menu
 * statics before each test and restores the screen and audio listener afterwards. RunOut waits for
 * the load that a door starts. Private statics of NextLevelDoor and ResolutionSetter are read and
 * written by reflection through Static.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The room flow and menu tests' start: menu statics fresh, and the screen and listener put back after.</summary>
public abstract class FlowTest : SceneTest, IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so these resets run before each test and no test
    /// inherits another's volume or resolution index.
    /// </summary>
    protected FlowTest()
    {
        VolumeManager.masterVolume = 1;
        VolumeManager.musicOn = true;
        Static(typeof(ResolutionSetter), "firstTime", true);
        Static(typeof(ResolutionSetter), "currentResIndex", 0);
    }

    /// <summary>
    /// xUnit calls this after every test, so a test that changes the resolution or listener volume
    /// leaves the next test at 1920x1080 fullscreen with volume 1.
    /// </summary>
    public void Dispose()
    {
        Screen.SetResolution(1920, 1080, true);
        AudioListener.volume = 1;
    }

    /// <summary>Reads a private static, after setting it when a value is given.</summary>
    protected static object Static(Type type, string field, object value = null)
    {
        // The lookup sees only non-public statics, so a public field or a misspelled name makes f
        // null.
        FieldInfo f = type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic);
        // Null means read only, so this helper can never store null into a field.
        if (value != null) f.SetValue(null, value);
        return f.GetValue(null);
    }

    /// <summary>Runs frames until a scene load (at most 10 s), laying out the new scene with build.</summary>
    protected static Scene RunOut(Action build)
    {
        bool loaded = false;
        Action<Scene, LoadSceneMode> lay = (s, m) => { loaded = true; build?.Invoke(); };
        SceneManager.sceneLoaded += lay;
        // The loop stops on the first sceneLoaded or after 500 frames. If no load happens, the
        // scene that is still active is returned, and tests use that to prove a door stayed shut.
        for (int i = 0; i < 500 && !loaded; i++) EngineLoop.Frame();
        SceneManager.sceneLoaded -= lay;
        return SceneManager.GetActiveScene();
    }

    /// <summary>A run under way: items held, timers and counters raised.</summary>
    protected static void MidRun()
    {
        PauseGame.gameIsPaused = true;
        ItemGenerator.times = 4;
        Burrow.burrowTimer = 2;
        ActiveItem.currentCooldown = 5;
        PlayerHealth.health = 7;
        UpgradeManager.activeUpgrades[4] = true;
    }

    protected static void AssertNewRun(int buildIndex)
    {
        Assert.Equal(buildIndex, SceneManager.GetActiveScene().buildIndex);
        // Comparing one tuple reports every value at once. For example, ItemGenerator.times raised
        // to 4 by MidRun must be back to 1, and health raised to 7 must be back to 0.
        Assert.Equal((1f, false, false, 1, 0f, 0f, 0), (Time.timeScale, AudioListener.pause, PauseGame.gameIsPaused,
            ItemGenerator.times, Burrow.burrowTimer, ActiveItem.currentCooldown, PlayerHealth.health));
        Assert.DoesNotContain(true, UpgradeManager.activeUpgrades);
    }
}

public class RoomExitTests : FlowTest
{
    static void KillEnemies()
    {
        // Doing 99 damage to every EnemyHealth under "Enemies" is the clear condition that the
        // exit waits for.
        foreach (EnemyHealth e in Find("Enemies").GetComponentsInChildren<EnemyHealth>()) e.damageEnemy(99);
    }

    static string ExitRange(string scene, bool first)
    {
        Load(scene, () =>
        {
            Rooms.CombatRoom();
            // The first flag is set while the scene is being laid out, before the door reads it.
            Find<ToItemRoom>("ExitDoor").first = first;
        });
        // The 3 s run lets the entry finish before the room is cleared.
        Run(3);
        KillEnemies();
        Run(0.1f);
        Input.SetAxis("Vertical", 1);
        RunOut(null);
        // Returns the range the door stored, such as "3-4".
        return Static(typeof(NextLevelDoor), "lowest") + "-" + Static(typeof(NextLevelDoor), "highest");
    }

    [Fact]
    public void ClearedRoomOpensTheExitAndWalkingInLoadsTheItemRoom()
    {
        StartedCombatRoom();
        AudioSource[] music = Find("Music").GetComponents<AudioSource>();
        Transform exit = Find("ExitDoor").transform;
        Assert.True(music[0].isPlaying);
        KillEnemies();
        // The 1.5 s run gives the door halves time to slide out past ±1.5 and the second track
        // time to start while the first fades.
        Run(1.5f);

        Assert.True(Find<LevelEndChecker>("Enemies").levelDone);
        Assert.True(music[1].isPlaying);
        Assert.True(music[0].volume < 1);
        Assert.True(Find<Image>("ExitArrow").color.a >= 1);
        Assert.True(exit.GetChild(1).localPosition.x <= -1.5f);
        Assert.True(exit.GetChild(0).localPosition.x >= 1.5f);

        Input.SetAxis("Vertical", 1);
        Assert.Equal("ItemRoom", RunOut(Rooms.ItemRoom).name);
        Run(0.02f);

        Assert.Equal("3-4", Static(typeof(NextLevelDoor), "lowest") + "-" + Static(typeof(NextLevelDoor), "highest"));
        Assert.InRange(IRSongStarter.startTime, 5.5f, 6.5f);
        // The music position must equal the start time plus the single 0.02 s frame run after the
        // load.
        Assert.Equal(IRSongStarter.startTime + 0.02f, Find<AudioSource>("Music").time, 3);
    }

    [Fact]
    public void ExitStaysShutWhileAnEnemyLives()
    {
        StartedCombatRoom();
        // Killing only Chaser leaves other enemies alive, so the room is not done.
        Find<EnemyHealth>("Chaser").damageEnemy(99);
        Input.SetAxis("Vertical", 1);
        Run(5);

        // The player reaches the door area above y 7, yet the scene stays Level1 and the door half
        // stays at -0.5.
        Assert.True(Find("Player").transform.position.y > 7);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.False(Find<LevelEndChecker>("Enemies").levelDone);
        Assert.Equal(-0.5f, Find("ExitDoor").transform.GetChild(1).localPosition.x);
        Assert.Equal(0, Find<Image>("ExitArrow").color.a);
        Assert.False(Find("Music").GetComponents<AudioSource>()[1].isPlaying);
    }

    [Fact]
    public void ExitRangeFollowsTheRoom()
    {
        Assert.Equal("3-4", ExitRange("Level1", true));
        Assert.Equal("7-8", ExitRange("Level4", true));
        Assert.Equal("6-7", ExitRange("Level4", false));
        // Level10 and Level11 both give 13-13, whichever value first has.
        Assert.Equal("13-13", ExitRange("Level10", true));
        Assert.Equal("13-13", ExitRange("Level11", false));
    }

    [Fact]
    public void PickingAnUpgradeOpensTheItemRoomExitToALevelOfTheRange()
    {
        NextLevelDoor.setNewLevel(5, 6);
        Load("ItemRoom", Rooms.ItemRoom);
        Transform exit = Find("ItemExitDoor").transform;
        Input.SetAxis("Vertical", 1);
        // Walking up for 3.5 s takes the upgrade, and that pick is what marks the room done and
        // opens the exit.
        Run(3.5f);

        Assert.True(Find<ItemRemover>("ItemRemover").roomDone);
        Assert.True(exit.GetChild(0).localPosition.x <= -1.5f);
        Assert.True(exit.GetChild(1).localPosition.x >= 1.5f);
        Assert.InRange(RunOut(null).buildIndex, 5, 6);
    }

    [Fact]
    public void ItemRoomExitStaysShutBeforeThePickAndLoadsEachEndOfTheRange()
    {
        Load("ItemRoom", Rooms.ItemRoom);
        Run(3);
        // With no pick made, the player is placed at the exit's height. The scene still does not
        // change.
        Find("Player").transform.position = new Vector3(0, 6.5f);
        Run(4);
        Assert.Equal("ItemRoom", SceneManager.GetActiveScene().name);
        Assert.Equal(-0.5f, Find("ItemExitDoor").transform.GetChild(0).localPosition.x);

        var loaded = new HashSet<int>();
        for (int seed = 1; seed <= 6; seed++)
        {
            // Six fixed seeds make the random choice repeatable. The loaded set must still contain
            // both 3 and 4.
            UnityEngine.Random.InitState(seed);
            // times is reset each pass so earlier loads of the item room do not carry over.
            ItemGenerator.times = 1;
            NextLevelDoor.setNewLevel(3, 4);
            Load("ItemRoom", Rooms.ItemRoom);
            Input.SetAxis("Vertical", 1);
            loaded.Add(RunOut(null).buildIndex);
        }
        Assert.Equal(new HashSet<int> { 3, 4 }, loaded);
    }

    [Fact]
    public void TutorialLocksControlThenItsDoorResetsTheRunAndLoadsTheFirstLevel()
    {
        MidRun();
        Load("Tutorial", Rooms.Tutorial);
        GameObject player = Find("Player");
        Input.SetAxis("Vertical", 1);
        // During the 3.4 s run the Animator's Tutorial flag holds the player at y -2 with shooting
        // off, even while up is held.
        Run(3.4f);

        Assert.True(player.GetComponent<Animator>().GetBool("Tutorial"));
        Assert.False(player.GetComponent<PlayerShoot>().enabled);
        Assert.Equal(-2, player.transform.position.y);

        RunOut(null);
        // The tutorial door loads build index 2 and undoes everything MidRun raised.
        AssertNewRun(2);
    }
}
