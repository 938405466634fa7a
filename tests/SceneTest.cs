using System;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's state is global, so each test starts a new run: statics back to a fresh game, input let go,
/// a fixed seed, and then a freshly loaded scene.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineLoop.SetScenes(Rooms.Scenes);
        EngineLoop.quit = false;
        Time.timeScale = 1;
        AudioListener.pause = false;
        Input.Clear();
        UnityEngine.Random.InitState(7);
        PlayerHealth.health = 0;
        ItemGenerator.times = 1;
        Burrow.burrowTimer = 0;
        ActiveItem.currentCooldown = 0;
        PauseGame.gameIsPaused = false;
        FadeIn.fromBoss = false;
        DifficutlyManagement.currentDifficulty = DifficutlyManagement.difficulties.Classic;
        Array.Clear(UpgradeManager.activeUpgrades);
    }

    protected static void Load(string scene, Action build) => EngineLoop.Load(scene, build);

    protected static void Run(float seconds) => EngineLoop.Run(seconds);

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>A combat room, run until the hatch has opened and the game started.</summary>
    protected static void StartedCombatRoom(Action extra = null)
    {
        Load("Level1", () =>
        {
            Rooms.CombatRoom();
            extra?.Invoke();
        });
        Run(3);
        Assert.True(Find<PlayerEntry>("EntryDoor").gameStarted);
    }
}
