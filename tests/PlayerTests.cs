using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest, IClassFixture<ScratchErr>
{
    /// <summary>A started combat room whose chaser and shooter are kept off, so the level is not done, with the given enemies.</summary>
    static GameObject Room(Action enemies = null)
    {
        StartedCombatRoom(() =>
        {
            Find("Chaser").SetActive(false);
            Find("Shooter").SetActive(false);
            enemies?.Invoke();
        });
        return Find("Player");
    }

    static Transform Enemies => Find("Enemies").transform;

    static void Dummy(float x, float y, int health = 25) => Rooms.Enemy("Dummy", new Vector3(x, y), Enemies, health);

    static void Aim(float x, float y) => Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y));

    /// <summary>Holds the key for the given time and lets it go in the next frame.</summary>
    static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Run(seconds);
        Input.SetKey(key, false);
        Run(0.02f);
    }

    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 400 && !done(); i++)
        {
            Run(0.02f);
        }
    }

    [Fact]
    public void AxesMoveThePlayerFacingTheWayItGoesAndTheMouseMovesTheAim()
    {
        GameObject player = Room();
        Input.SetAxis("Horizontal", 1);
        Input.mousePosition = new Vector3(Screen.width * 2, 0);
        Run(0.02f);
        Run(1);

        Assert.Equal(5, player.transform.position.x, 3);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(player.GetComponent<Animator>().GetBool("Moving"));
        Assert.Equal(new Vector3(2.5f, -2.5f), player.transform.GetChild(0).localPosition);
    }

    [Fact]
    public void DiagonalsAreNoFasterAndStoppingKeepsTheFacing()
    {
        GameObject player = Room();
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Run(0.02f);
        Run(1);
        Assert.Equal(5, (player.transform.position - new Vector3(0, -2.5f)).magnitude, 3);

        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Run(0.1f);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.False(player.GetComponent<Animator>().GetBool("Moving"));
    }
}
