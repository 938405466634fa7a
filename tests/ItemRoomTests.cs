/*
 * Each test sets the static ItemGenerator.times counter, loads the item room, and reads the result
 * from scene objects and static state. The offers come from the three "Upgrade" objects, the taken
 * upgrades from UpgradeManager.activeUpgrades, and health from PlayerHealth.health. Static values
 * outlive each load, so tests that call ItemRoom in a loop reset what they rely on before each
 * call. Offers are compared as upgrade indices, with -1 standing for an empty slot.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemRoomTests : SceneTest
{
    /// <summary>The item room of the given number, run until the player is out of the hatch.</summary>
    static GameObject ItemRoom(int times)
    {
        // Set before loading so the generators see it when the room starts; the fixed-room test
        // shows each load advances it by one.
        ItemGenerator.times = times;
        Load("ItemRoom", Rooms.ItemRoom);
        // Three seconds of run time is what the player needs to leave the hatch, so the room is
        // settled before offers and popups are read.
        Run(3);
        return Find("Player");
    }

    /// <summary>
    /// A missing slot object gives -1 through the null-conditional chain. Fixed rooms such as the
    /// first fill only the middle slot, giving {-1, 8, -1}.
    /// </summary>
    static int Offer(int worldIndex) => Find("Upgrade" + worldIndex)?.GetComponent<ItemGenerator>().upgradeIndex ?? -1;

    static int[] Offers() => new[] { Offer(1), Offer(2), Offer(3) };

    /// <summary>
    /// worldIndex counts from 1 but pops from 0, so Upgrade1's popup is pops[0].
    /// </summary>
    static bool Shown(int worldIndex) => Find<Popuper>("Popuper").pops[worldIndex - 1].activeSelf;

    [Fact]
    public void ChoiceRoomShowsThreeUpgradesAndTakingOneEndsTheRoom()
    {
        ItemRoom(3);
        int[] offers = Offers();
        // Three distinct values means the random room never offers one upgrade twice.
        Assert.Equal(3, offers.Distinct().Count());
        // The slot's sprite is named "icon" plus its upgrade index, for example "icon4" for index
        // 4.
        Assert.Equal("icon" + offers[0], Find<SpriteRenderer>("Upgrade1").sprite.name);
        Assert.NotEqual("", Find("Upgrade1").GetComponentsInChildren<Text>(true)[0].text);
        Assert.False(Shown(1));

        // Walking up-left heads for Upgrade1. After 0.7 s its popup shows, and 0.6 s more is
        // enough to touch it.
        Input.SetAxis("Horizontal", -1);
        Input.SetAxis("Vertical", 1);
        Run(0.7f);
        Assert.True(Shown(1));
        Run(0.6f);

        Assert.True(UpgradeManager.activeUpgrades[offers[0]]);
        Assert.True(Find<ItemRemover>("ItemRemover").roomDone);
        Assert.True(Find<AudioSource>("ItemRemover").isPlaying);
        // The coalescing chain is non-null if any of the four objects is left, so it asserts all
        // of them are gone.
        Assert.Null(Find("Upgrade1") ?? Find("Upgrade2") ?? Find("Upgrade3") ?? Find("TextManager"));
    }

    [Fact]
    public void FixedRoomsOfferBurrowThenTheActiveItemsThenWateringCan()
    {
        // Room 1 offers only burrow (8) in the middle slot, room 2 the three active items 10 to
        // 12, and room 6 only index 2 in the middle.
        foreach ((int times, int[] offers) in new[] { (1, new[] { -1, 8, -1 }), (2, new[] { 10, 11, 12 }), (6, new[] { -1, 2, -1 }) })
        {
            ItemRoom(times);
            Assert.Equal(offers, Offers());
            Assert.Equal(times + 1, ItemGenerator.times);
            Assert.Equal(times == 1, Find("ItemTutorial") != null);
        }
    }

    [Fact]
    public void RandomRoomsOfferNoHeldUpgradeNorEitherSpecialRoundOnceOneIsHeld()
    {
        // Holding 0 keeps 3 out as well, and holding 3 keeps 0 out. Order() sorts the offers so
        // the random slot order doesn't matter.
        UpgradeManager.activeUpgrades[0] = true;
        UpgradeManager.activeUpgrades[1] = true;
        ItemRoom(4);
        Assert.Equal(new[] { 4, 5, 6 }, Offers().Order());

        // Clears every held upgrade so the second room sees only 3 and 5.
        Array.Clear(UpgradeManager.activeUpgrades);
        UpgradeManager.activeUpgrades[3] = true;
        UpgradeManager.activeUpgrades[5] = true;
        ItemRoom(5);
        Assert.Equal(new[] { 1, 4, 6 }, Offers().Order());
    }

    [Fact]
    public void TouchedBurrowEndsTheFirstRoomAndIsAppliedAgainAtTheNextRoomsStart()
    {
        GameObject player = ItemRoom(1);
        var remover = Find<ItemRemover>("ItemRemover");
        Assert.False(remover.roomDone);
        Assert.False(Shown(2));

        Input.SetAxis("Vertical", 1);
        Run(0.5f);
        Assert.True(Shown(2));
        Run(0.5f);
        Assert.True(remover.roomDone);
        Assert.True(player.GetComponent<Burrow>().enabled);
        Assert.Equal(1.5f, Burrow.burrowTimer);

        // The burrow must be enabled again on the new room's player, carried only by static state.
        Load("Level1", Rooms.CombatRoom);
        Run(0.1f);
        Assert.True(Find<Burrow>("Player").enabled);
    }

    [Fact]
    public void EachUpgradeTakesEffectWhenTouched()
    {
        PlayerShoot S(GameObject p) => p.GetComponent<PlayerShoot>();
        Burrow B(GameObject p) => p.GetComponent<Burrow>();
        int Item(GameObject p) => p.GetComponent<ActiveItem>().activeItem;
        // Each pair is an upgrade index and a check of its effect on the player; indices 7 and 9
        // are not offered in these rooms.
        var effects = new (int, Func<GameObject, bool>)[]
        {
            (0, p => S(p).chlorophyllRounds && S(p).shootSpeed > 0.6f),
            (1, p => p.transform.GetChild(6).gameObject.activeSelf),
            (2, p => PlayerHealth.health == 60),
            (3, p => S(p).venomThorns && S(p).shootSpeed == 0.15f),
            (4, p => B(p).burrowTime > 1.9f && B(p).rechargeDivisor == 0.75f && p.GetComponent<PlayerMove>().extraBurrowSpeed > 0.5f),
            (5, p => p.transform.GetChild(5).gameObject.activeSelf),
            (6, p => B(p).depthCharge),
            (8, p => B(p).enabled && Burrow.burrowTimer == 1.5f),
            (10, p => Item(p) == 1),
            (11, p => Item(p) == 2),
            (12, p => Item(p) == 3),
        };
        foreach ((int index, Func<GameObject, bool> applied) in effects)
        {
            Array.Clear(UpgradeManager.activeUpgrades);
            // Health starts at 20 so upgrade 2's check of exactly 60 is not met by the room's
            // entry heal alone.
            PlayerHealth.health = 20;
            GameObject player = ItemRoom(3);
            // Overwrites the random offer, then puts the player on the slot so it is touched
            // within 0.1 s.
            Find<ItemGenerator>("Upgrade1").upgradeIndex = index;
            player.transform.position = Find("Upgrade1").transform.position;
            Run(0.1f);
            Assert.True(applied(player), "upgrade " + index);
            // Index 2 is the only one not marked as held; its effect is on health alone.
            Assert.Equal(index != 2, UpgradeManager.activeUpgrades[index]);
        }
    }

    [Fact]
    public void PopuperShowsOnlyTheNearestPopup()
    {
        GameObject player = ItemRoom(3);
        // (-4, -0.5) is nearest Upgrade1, (4, -0.5) nearest Upgrade3, and (4, -3) is too far from
        // every slot.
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
        // The heal is a quarter of the 60 maximum, capped at it: 30 + 15 = 45, while 50 + 15 = 65
        // is capped to 60.
        foreach ((int health, int healed) in new[] { (30, 45), (50, 60) })
        {
            PlayerHealth.health = health;
            ItemRoom(3);
            Assert.Equal(healed, PlayerHealth.health);
        }
    }
}
