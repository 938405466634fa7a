/*
 * Tests the hatch entry at the start of a combat room: the player rises from below with control
 * off, the hatch opens, and then movement, shooting, aiming and the animator are handed back.
 */
using UnityEngine;
using Xunit;

public class RoomFlowTests : SceneTest
{
    [Fact]
    public void HatchEntryRaisesThePlayerOpensTheHatchAndHandsBackControl()
    {
        Load("Level1", Rooms.CombatRoom);
        var entry = Find<PlayerEntry>("EntryDoor");
        GameObject player = Find("Player");
        player.AddComponent<AnimationPause>();
        // The animator is disabled here, and the test then checks that the entry turns it back on
        // when it finishes.
        player.GetComponent<Animator>().enabled = false;
        Run(0.1f);

        Assert.False(player.GetComponent<PlayerMove>().enabled);
        Assert.False(player.GetComponent<PlayerShoot>().enabled);
        Assert.True(player.GetComponent<Animator>().GetBool("Moving"));
        // After 0.1 s the player is still below y -10, on the way up, and gameStarted is false.
        Assert.True(player.transform.position.y < -10);
        Assert.False(entry.gameStarted);
        Assert.False(player.GetComponent<Animator>().enabled);

        Run(3);

        // After 3 s the player stands exactly at (0, -2.5), the hatch halves sit at x 0 and 1, and
        // Moving is cleared.
        Assert.Equal(new Vector3(0, -2.5f), player.transform.position);
        Assert.Equal(0, entry.transform.GetChild(0).localPosition.x);
        Assert.Equal(1, entry.transform.GetChild(1).localPosition.x);
        Assert.True(entry.gameStarted);
        Assert.True(player.GetComponent<PlayerMove>().enabled);
        Assert.True(player.GetComponent<PlayerShoot>().enabled);
        Assert.True(player.transform.GetChild(0).GetComponent<MouseFollow>().enabled);
        Assert.False(player.GetComponent<Animator>().GetBool("Moving"));
        Assert.True(player.GetComponent<Animator>().enabled);
    }
}
