using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemRoomTests : SceneTest, IClassFixture<ScratchErr>
{
    /// <summary>The item room of the given number, run until the player is out of the hatch.</summary>
    static GameObject ItemRoom(int times)
    {
        ItemGenerator.times = times;
        Load("ItemRoom", Rooms.ItemRoom);
        Run(3);
        return Find("Player");
    }

    static int Offer(int worldIndex) => Find("Upgrade" + worldIndex)?.GetComponent<ItemGenerator>().upgradeIndex ?? -1;

    static int[] Offers() => new[] { Offer(1), Offer(2), Offer(3) };

    static bool Shown(int worldIndex) => Find<Popuper>("Popuper").pops[worldIndex - 1].activeSelf;

    [Fact]
    public void ChoiceRoomShowsThreeUpgradesAndTakingOneEndsTheRoom()
    {
        GameObject player = ItemRoom(3);
        int[] offers = Offers();
        Assert.Equal(3, offers.Distinct().Count());
        Assert.Equal("icon" + offers[0], Find<SpriteRenderer>("Upgrade1").sprite.name);
        Assert.NotEqual("", Find("Upgrade1").GetComponentsInChildren<Text>(true)[1].text);
        Assert.False(Shown(1));

        Input.SetAxis("Horizontal", -1);
        Input.SetAxis("Vertical", 1);
        Run(0.7f);
        Assert.True(Shown(1));
        Run(0.6f);

        Assert.True(UpgradeManager.activeUpgrades[offers[0]]);
        Assert.True(Find<ItemRemover>("ItemRemover").roomDone);
        Assert.True(Find<AudioSource>("ItemRemover").isPlaying);
        Assert.Null(Find("Upgrade1") ?? Find("Upgrade2") ?? Find("Upgrade3") ?? Find("TextManager"));
    }

    [Fact]
    public void FixedRoomsOfferBurrowThenTheActiveItemsThenWateringCan()
    {
        foreach ((int times, int[] offers) in new[] { (1, new[] { -1, 8, -1 }), (2, new[] { 10, 11, 12 }), (6, new[] { -1, 2, -1 }) })
        {
            ItemRoom(times);
            Assert.Equal(offers, Offers());
            Assert.Equal(times + 1, ItemGenerator.times);
            Assert.Equal(times == 1, Find("ItemTutorial") != null);
        }
    }

    [Fact]
    public void RandomRoomsOfferNeitherSpecialRoundOnceOneIsHeldNorAnyHeldUpgrade()
    {
        UpgradeManager.activeUpgrades[0] = true;
        UpgradeManager.activeUpgrades[1] = true;
        ItemRoom(4);
        Assert.Equal(new[] { 4, 5, 6 }, Offers().Order());

        Array.Clear(UpgradeManager.activeUpgrades);
        UpgradeManager.activeUpgrades[3] = true;
        UpgradeManager.activeUpgrades[5] = true;
        ItemRoom(5);
        Assert.Equal(new[] { 1, 4, 6 }, Offers().Order());
    }

    [Fact]
    public void SingleRoomEndsOnlyWhenItsUpgradeIsTakenAndPopsItWithinFourUnits()
    {
        GameObject player = ItemRoom(1);
        var remover = Find<ItemRemover>("ItemRemover");
        Run(1);
        Assert.False(remover.roomDone);
        Assert.False(Shown(2));

        Input.SetAxis("Vertical", 1);
        Run(0.5f);
        Assert.True(Shown(2));
        Run(0.5f);
        Assert.True(remover.roomDone);
    }

    [Fact]
    public void PopuperShowsOnlyTheNearestPopup()
    {
        GameObject player = ItemRoom(3);
        player.transform.position = new Vector3(-4, -0.5f);
        Run(0.1f);
        Assert.True(Shown(1));
        Assert.False(Shown(2));

        player.transform.position = new Vector3(4, -0.5f);
        Run(0.1f);
        Assert.False(Shown(1));
        Assert.True(Shown(3));

        player.transform.position = new Vector3(4, -3f);
        Run(0.1f);
        Assert.False(Shown(3));
    }

    [Fact]
    public void EnteringTheItemRoomHealsAQuarterUpToMaxHealth()
    {
        foreach ((int health, int healed) in new[] { (30, 45), (50, 60) })
        {
            PlayerHealth.health = health;
            ItemRoom(3);
            Assert.Equal(healed, PlayerHealth.health);
        }
    }
}
