// The example: plays the engine's part through the stand-in in stubs/UnityEngine. It sets the build's scene
// list, lays out one combat room when that scene loads, and runs frames with a player's input: the player
// rises from the hatch, shoots both enemies with charged shots and walks out through the opened exit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

EngineLoop.SetScenes(Rooms.Scenes);
SceneManager.sceneLoaded += (scene, mode) =>
{
    Console.WriteLine("Loaded scene " + scene.name);
    if (scene.name == "Level1")
    {
        Rooms.CombatRoom();
    }
};
SceneManager.LoadScene("Level1");

float clock = 0;
void Step(float seconds)
{
    EngineLoop.Run(seconds);
    clock += seconds;
}

void Report()
{
    GameObject player = GameObject.Find("Player");
    GameObject enemies = GameObject.Find("Enemies");
    string foes = string.Join(", ", enemies.GetComponentsInChildren<EnemyHealth>().Select(e => e.name + " " + e.health));
    Console.WriteLine($"{clock,5:F1}s  player {player.transform.position} health {PlayerHealth.health}  enemies [{foes}]  levelDone {enemies.GetComponent<LevelEndChecker>().levelDone}");
}

Step(0.02f);
PlayerEntry entry = GameObject.Find("EntryDoor").GetComponent<PlayerEntry>();
while (!entry.gameStarted)
{
    Step(0.5f);
    Report();
}

Transform holder = GameObject.Find("Enemies").transform;
while (holder.childCount > 0 && clock < 60)
{
    // Aim at the nearest enemy, hold the charge for a second and let go.
    Vector3 from = GameObject.Find("Player").transform.position;
    Transform target = Enumerable.Range(0, holder.childCount).Select(holder.GetChild)
        .OrderBy(t => (t.position - from).magnitude).First();
    Input.mousePosition = Camera.main.WorldToScreenPoint(target.position);
    Input.SetKey(KeyCode.Mouse0, true);
    Step(1f);
    Input.mousePosition = Camera.main.WorldToScreenPoint(target.position);
    Input.SetKey(KeyCode.Mouse0, false);
    Step(0.5f);
    Report();
}

// Walk to the exit door once it has opened.
Vector3 door = GameObject.Find("ExitDoor").transform.position;
while (SceneManager.GetActiveScene().name == "Level1" && clock < 90)
{
    GameObject player = GameObject.Find("Player");
    if (player != null)
    {
        Vector3 to = door - player.transform.position;
        Input.SetAxis("Horizontal", Math.Abs(to.x) > 0.1f ? Math.Sign(to.x) : 0);
        Input.SetAxis("Vertical", Math.Sign(to.y));
    }
    Step(0.5f);
    if (SceneManager.GetActiveScene().name == "Level1")
    {
        Report();
    }
}
Console.WriteLine("Scene now: " + SceneManager.GetActiveScene().name);
