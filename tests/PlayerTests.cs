/*
 * These tests cover player movement, shooting, burrowing, active items and upgrade effects in a
 * started combat room. Room marks upgrades as held in the static array before the room starts,
 * turns off the room's own Chaser and Shooter, and then adds the test's enemies. Other helpers set
 * axes, keys and mouse position for the next frames, and Until polls in 0.02 s steps. Numbers
 * checked below rely on a walking speed of 5, a start at (0, -2.5) and a normal maximum health of
 * 60.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>A started combat room with the held upgrades and the given enemies; its own two are kept off.</summary>
    static GameObject Room(Action enemies = null, params int[] held)
    {
        foreach (int i in held)
        {
            // Marked before the room starts so the player starts with them already held.
            UpgradeManager.activeUpgrades[i] = true;
        }
        StartedCombatRoom(() =>
        {
            // The room's own enemies are turned off before the callback, so only the enemies the
            // test adds can act.
            Find("Chaser").SetActive(false);
            Find("Shooter").SetActive(false);
            enemies?.Invoke();
        });
        return Find("Player");
    }

    static Transform Enemies => Find("Enemies").transform;

    static void Dummy(float x, float y, int health = 25) => Rooms.Enemy("Dummy", new Vector3(x, y), Enemies, health);

    /// <summary>
    /// Converts a world point to screen space so the aim targets that world position.
    /// </summary>
    static void Aim(float x, float y) => Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y));

    static void Walk(float x, float y)
    {
        Input.SetAxis("Horizontal", x);
        Input.SetAxis("Vertical", y);
    }

    /// <summary>Holds the key for the given time and lets it go in the next frame.</summary>
    static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Run(seconds);
        Input.SetKey(key, false);
        // The extra frame lets the release be seen before the test goes on.
        Run(0.02f);
    }

    static void Use() => Hold(KeyCode.Mouse1, 0.02f);

    static void Until(Func<bool> done)
    {
        // Stops after 400 steps, which is 8 s of game time, so a condition that never comes fails
        // the assert instead of hanging.
        for (int i = 0; i < 400 && !done(); i++)
        {
            Run(0.02f);
        }
        Assert.True(done());
    }

    static void ClearLevel()
    {
        for (int i = 0; i < Enemies.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // the loop; the run afterwards lets the level count as cleared.
            UnityEngine.Object.Destroy(Enemies.GetChild(i).gameObject);
        }
        Run(0.1f);
    }

    [Fact]
    public void AxesMoveThePlayerFacingItsWayAndTheMouseMovesTheAim()
    {
        GameObject player = Room();
        Walk(1, 0);
        Input.mousePosition = new Vector3(Screen.width * 2, 0);
        // The first frame takes the input; one second at speed 5 then moves x from 0 to 5.
        Run(0.02f);
        Run(1);

        Assert.Equal(5, player.transform.position.x, 3);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(player.GetComponent<Animator>().GetBool("Moving"));
        // With the mouse far to the lower right, the aim child sits at (2.5, -2.5) from the
        // player.
        Assert.Equal(new Vector3(2.5f, -2.5f), player.transform.GetChild(0).localPosition);
    }

    [Fact]
    public void DiagonalsAreNoFasterAndStoppingKeepsTheFacing()
    {
        GameObject player = Room();
        Walk(1, 1);
        Run(0.02f);
        Run(1);
        // Distance from the start (0, -2.5) after 1 s is 5, the same as walking straight, so
        // diagonal input is no faster.
        Assert.Equal(5, (player.transform.position - new Vector3(0, -2.5f)).magnitude, 3);

        Walk(0, 0);
        Run(0.1f);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.False(player.GetComponent<Animator>().GetBool("Moving"));
    }

    [Fact]
    public void ReleasedChargeFiresAThornThatHurtsTheEnemyByItsCharge()
    {
        GameObject player = Room(() => Dummy(3, 2));
        Aim(3, 2);
        Input.SetKey(KeyCode.Mouse0, true);
        Run(1);
        // Charging halves the speed from 5 to 2.5 and tints the sprite off pure white.
        Assert.Equal(2.5f, player.GetComponent<PlayerMove>().speed);
        Assert.True(player.GetComponent<SpriteRenderer>().color.g < 1);

        // The damage is 2 plus the hold time times 18, truncated; for example, a hold time of 1.0
        // gives 2 + 18 = 20, leaving the 25-health dummy at 5.
        int damage = 2 + (int)(player.GetComponent<PlayerShoot>().holdTime * 18);
        Input.SetKey(KeyCode.Mouse0, false);
        Run(0.02f);
        Assert.Equal(damage, Find<PlayerBulletDie>("Thorn(Clone)").damage);
        Assert.Equal(5, player.GetComponent<PlayerMove>().speed);
        Run(1);
        Assert.Equal(25 - damage, Find<EnemyHealth>("Dummy").health);
        Assert.Null(Find("Thorn(Clone)"));
    }

    [Fact]
    public void ThornsStopAtWallsAndTheShotCooldownBlocksTheNextRelease()
    {
        Room();
        Aim(0, 9);
        Hold(KeyCode.Mouse0, 0.1f);
        Assert.NotNull(Find("Thorn(Clone)"));
        // The second release falls inside the shot cooldown, so no thorn fires, and only the first
        // thorn's wall hit leaves particles.
        Hold(KeyCode.Mouse0, 0.1f);
        Run(1);
        Assert.Null(Find("Thorn(Clone)"));
        Assert.Single(Find("Clones").GetComponentsInChildren<Transform>(), t => t.name == "HitParticles(Clone)");
    }

    [Fact]
    public void ChlorophyllRoundsMakeEveryThirdShotHealOnAnEnemyHitUpToMaxHealth()
    {
        Room(() => Dummy(0, 2, 100), 0);
        Aim(0, 2);
        // The pairs are health before and after each shot. Only every third shot heals: 50 goes to
        // 55, and 58 would reach 63 but is capped at 60.
        foreach ((int health, int healed) in new[] { (50, 50), (50, 50), (50, 55), (58, 58), (58, 58), (58, 60) })
        {
            PlayerHealth.health = health;
            Hold(KeyCode.Mouse0, 0.1f);
            Assert.Equal(health != healed, Find("ChlorophyllThorn(Clone)") != null);
            Run(0.7f);
            Assert.Equal(healed, PlayerHealth.health);
        }
    }

    [Fact]
    public void VenomThornsReplaceEveryShotAndPoisonTheEnemy()
    {
        Room(() => Dummy(0, 2, 100), 3);
        var dummy = Find<EnemyHealth>("Dummy");
        Aim(0, 2);
        Hold(KeyCode.Mouse0, 0.1f);
        Assert.NotNull(Find("VenomThorn(Clone)"));
        Run(0.5f);
        // The venom hit sets poisonDamage to 5, and health keeps falling over the next second.
        Assert.Equal(5, dummy.poisonDamage);
        int health = dummy.health;
        Run(1);
        Assert.True(dummy.health < health);
    }

    [Fact]
    public void HeldShiftBurrowsSpendingTheTimerAndItRefillsAfterRelease()
    {
        Burrow.burrowTimer = 1.5f;
        GameObject player = Room(null, 8);
        Input.SetKey(KeyCode.LeftShift, true);
        Run(0.5f);
        Assert.False(player.GetComponent<Collider2D>().enabled);
        Assert.False(player.transform.GetChild(1).gameObject.activeSelf);
        // 0.5 s of burrowing spends 0.5 of the 1.5 timer, leaving 1.0, with the collider off and
        // child 1 hidden.
        Assert.Equal(1, Burrow.burrowTimer, 2);

        Input.SetKey(KeyCode.LeftShift, false);
        Run(1);
        Assert.True(player.GetComponent<Collider2D>().enabled);
        Assert.True(player.transform.GetChild(1).gameObject.activeSelf);
        // After release the timer refills to about 1 + 0.5/1.75 ≈ 1.29, checked to one decimal.
        Assert.Equal(1 + 0.5f / 1.75f, Burrow.burrowTimer, 1);
    }

    [Fact]
    public void BurrowingIsFasterEndsWhenSpentAndRefillsOnlyWhileTheLevelIsNotDone()
    {
        GameObject player = Room(null, 8);
        Burrow.burrowTimer = 0.3f;
        Input.SetKey(KeyCode.LeftShift, true);
        Walk(1, 0);
        Run(0.1f);
        float x = player.transform.position.x;
        Run(0.1f);
        // 0.65 in 0.1 s is 6.5 units a second while burrowed, faster than the walking speed of 5.
        Assert.Equal(x + 0.65f, player.transform.position.x, 3);
        Run(0.2f);
        // By 0.4 s the 0.3 timer is spent, so the burrow has ended and the collider is back on.
        Assert.True(player.GetComponent<Collider2D>().enabled);

        Input.SetKey(KeyCode.LeftShift, false);
        ClearLevel();
        Run(2);
        // Once the level is cleared the timer is not refilled, so it stays at or below 0.
        Assert.True(Burrow.burrowTimer <= 0);
    }

    [Fact]
    public void SurfacingWithDepthChargeBlastsAndKnocksBackNearChasers()
    {
        Burrow.burrowTimer = 1.5f;
        // The chaser starts 7 to the right of the player, close enough for the surfacing blast.
        Room(() => Rooms.Chaser(new Vector3(7, -2.5f), Enemies), 6, 8);
        var chaser = Find<V2MoveToPlayer>("Chaser");
        Input.SetKey(KeyCode.LeftShift, true);
        Run(0.6f);
        Assert.False(chaser.knocked);
        Input.SetKey(KeyCode.LeftShift, false);
        Run(0.04f);
        Assert.True(chaser.knocked);
        Assert.Equal(15, chaser.GetComponent<EnemyHealth>().health);
        // The blast leaves the chaser at 15 health and pushed right, away from the player.
        Assert.True(chaser.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void AShotAtLowHealthKillsThePlayerAndBringsUpTheDeathScreen()
    {
        // At 3 health a single enemy shot kills the player.
        PlayerHealth.health = 3;
        GameObject player = Room(() => Rooms.Shooter(new Vector3(0, 1), Enemies));
        Run(6);

        Assert.True(player.GetComponent<PlayerHealth>().dead);
        Assert.False(player.GetComponent<PlayerShoot>().enabled);
        Assert.Equal(0, Time.timeScale);
        AudioSource[] music = Find("Music").GetComponents<AudioSource>();
        // Death stops music tracks 0 and 1, plays track 2, and shows the death buttons fully
        // opaque.
        Assert.False(music[0].isPlaying || music[1].isPlaying);
        Assert.True(music[2].isPlaying);
        Assert.All(Find("DeathButtons").GetComponentsInChildren<Image>(), i => Assert.Equal(1, i.color.a, 2));

        Vector3 aim = player.transform.GetChild(0).localPosition;
        Aim(3, 2);
        Hold(KeyCode.Mouse0, 0.1f);
        Assert.Null(Find("Thorn(Clone)"));
        // After death a full shot press fires nothing and the aim does not follow the mouse.
        Assert.Equal(aim, player.transform.GetChild(0).localPosition);
    }

    [Fact]
    public void IFramesSwallowTheRestOfABurstAndContactHurtsAndKnocksTheEnemyBack()
    {
        DifficutlyManagement.currentDifficulty = DifficutlyManagement.difficulties.Easy;
        Room(() => Rooms.Shooter(new Vector3(0, 1), Enemies));
        // Easy difficulty starts the player at 120 health.
        Assert.Equal(120, PlayerHealth.health);
        Until(() => PlayerHealth.health < 120);
        Run(0.6f);
        // Only the first shot of the burst lands, for 3; the rest arrive during the invincibility
        // frames.
        Assert.Equal(117, PlayerHealth.health);

        Find("Shooter").SetActive(false);
        Run(0.5f);
        V2MoveToPlayer chaser = Rooms.Chaser(new Vector3(2.5f, -2.5f), Enemies);
        Until(() => chaser.knocked);
        // Contact costs 10 (117 to 107), and the chaser is knocked right at more than 1 unit a
        // second.
        Assert.Equal(107, PlayerHealth.health);
        Run(0.1f);
        Assert.True(chaser.GetComponent<Rigidbody2D>().velocity.x > 1);
    }

    [Fact]
    public void Mouse1RaisesTheCellWallThatTakesEnemyShotsInsteadOfThePlayer()
    {
        GameObject player = Room(() => Rooms.Shooter(new Vector3(0, 1), Enemies), 10);
        Use();
        Run(0.6f);
        Transform wall = player.transform.GetChild(3);
        Assert.True(player.GetComponent<ActiveItem>().sheildUp);
        Assert.Equal(1, wall.localScale.x);
        // A 60 s cooldown with 0.62 s spent (0.02 use plus 0.6 run) gives a bar of (60 - 0.62) /
        // 60.
        Assert.Equal((60 - 0.62f) / 60, Find<Slider>("ChargeBar").value, 3);

        Until(() => wall.GetComponent<SpriteRenderer>().color.g == 0);
        Run(2);
        // Shots hit the wall until it is broken, and the player keeps all 60 health.
        Assert.Equal(60, PlayerHealth.health);
    }

    [Fact]
    public void CooldownBlocksReuseTicksOnlyInAnUnfinishedLevelAndFlashesTheBarWhenOver()
    {
        Room(null, 10);
        Use();
        Run(1);
        Use();
        // The second use is refused, so the cooldown keeps counting from the first use: about 60 -
        // 1.1 = 58.9.
        Assert.Equal(58.9f, ActiveItem.currentCooldown, 1);

        ActiveItem.currentCooldown = 0.1f;
        Image backer = Find<Image>("Backer");
        backer.color = Color.green;
        Run(0.15f);
        // Once the cooldown runs out, the bar's backer flashes white and then goes back to its own
        // colour.
        Assert.Equal(Color.white, backer.color);
        Run(0.3f);
        Assert.Equal(Color.green, backer.color);

        Use();
        ClearLevel();
        float left = ActiveItem.currentCooldown;
        Run(1);
        // In a cleared level the cooldown stays where it was.
        Assert.Equal(left, ActiveItem.currentCooldown);
    }

    [Fact]
    public void EnemyContactHitsTheCellWallAndALaserBreaksIt()
    {
        GameObject player = Room(null, 10);
        Use();
        Run(0.6f);
        V2MoveToPlayer chaser = Rooms.Chaser(new Vector3(3, -2.5f), Enemies);
        Until(() => chaser.knocked);
        Assert.Equal(60, PlayerHealth.health);

        // A trigger laser placed over the player breaks the wall without costing health.
        Rooms.Make("Laser", new Vector3(-1.1f, -2.5f), null, typeof(BoxCollider2D), typeof(LazerDamage)).GetComponent<BoxCollider2D>().isTrigger = true;
        Run(0.1f);
        Assert.False(player.GetComponent<ActiveItem>().sheildUp);
        Assert.Equal(60, PlayerHealth.health);
    }

    [Fact]
    public void Mouse1PlantsATreeThatDrawsChasersAndDiesOfTheirBumps()
    {
        GameObject player = Room(() =>
        {
            // A tree max health of 20 makes one chaser bump halve the slider to 0.5.
            Rooms.Set(Find<ActiveItem>("Player"), "tMaxHealth", 20f);
            Rooms.Chaser(new Vector3(-4, 1), Enemies);
        }, 11);
        Use();
        GameObject tree = Find("Tree(Clone)");
        // The tree is planted 0.8 above the player's start, at (0, -1.7).
        Assert.Equal(new Vector3(0, -1.7f), tree.transform.position);

        var chaser = Find<V2MoveToPlayer>("Chaser");
        Until(() => chaser.knocked);
        Assert.Equal(0.5f, tree.GetComponentInChildren<Slider>().value);
        Until(() => tree == null);
        Assert.Equal(60, PlayerHealth.health);
        Assert.False(player.GetComponent<ActiveItem>().treeActive);
    }

    [Fact]
    public void ShootersAimAtTheTreeAndNoTreeGrowsWhereSomethingStands()
    {
        Room(() => Rooms.Wall(new Vector3(0, -1.5f), Vector2.one), 11);
        Use();
        Assert.Null(Find("Tree(Clone)"));
        // A wall on that spot blocks the tree, and the cooldown is not spent.
        Assert.Equal(0, ActiveItem.currentCooldown);

        // A second room is loaded with a shooter level with the tree, so its shots hit the tree
        // and not the player.
        Room(() => Rooms.Shooter(new Vector3(2, -1.7f), Enemies));
        Use();
        Slider health = Find("Tree(Clone)").GetComponentInChildren<Slider>();
        Until(() => health.value < 1);
        Assert.Equal(60, PlayerHealth.health);
    }

    [Fact]
    public void StunTrapHoldsThreeEnemiesForStunTimeThenGoes()
    {
        Room(() =>
        {
            Rooms.Shooter(new Vector3(-1.5f, -1), Enemies);
            Rooms.Shooter(new Vector3(1.5f, -1), Enemies);
            Rooms.Chaser(new Vector3(-2, -3.5f), Enemies);
            Rooms.Chaser(new Vector3(2, -3.5f), Enemies);
        }, 12);
        // Collects every enemy's movement or shooting script. The trap holds three of the four
        // enemies, so exactly one script stays enabled.
        Behaviour[] scripts = Enemies.gameObject.GetComponentsInChildren<Behaviour>().Where(b => b is V2MoveToPlayer || b is BurstShot).ToArray();
        Use();
        Run(0.6f);
        Assert.Single(scripts, s => s.enabled);
        Assert.Equal(3, Enemies.gameObject.GetComponentsInChildren<Transform>().Count(t => t.name == "Stun(Clone)"));
        // Held enemies are also stopped, with zero velocity.
        Assert.All(scripts.Where(s => !s.enabled), s => Assert.Equal(Vector2.zero, s.GetComponent<Rigidbody2D>().velocity));

        Run(1);
        Assert.All(scripts, s => Assert.True(s.enabled));
        // After one more second every script is enabled again, and the marks and the trap are
        // gone.
        Assert.Null(Find("Stun(Clone)") ?? Find("StunTrap(Clone)"));
    }

    [Fact]
    public void StunTrapKeepsABigEnemysSmallMarkWhileHeldAndRemovesBothMarksOnRelease()
    {
        Room(() => Dummy(0, -3.5f, 100), 12);
        Transform dummy = Find("Dummy").transform;
        Use();
        Run(0.6f);
        // A big enemy gets both a SmallStun and a Stun mark, and both are removed on release.
        Assert.NotNull(dummy.Find("SmallStun(Clone)"));
        Assert.NotNull(dummy.Find("Stun(Clone)"));

        Run(1);
        Assert.Null(dummy.Find("SmallStun(Clone)") ?? dummy.Find("Stun(Clone)"));
    }

    [Fact]
    public void PlantsicidePoisonsOnlyTheEnemiesNearThePlayer()
    {
        Room(() =>
        {
            Dummy(4, 0);
            // The dummy at (4, 0) is near enough to die from the poison within 1 s, while Far at
            // (-7, 2) is never poisoned.
            Rooms.Enemy("Far", new Vector3(-7, 2), Enemies);
        }, 1);
        Run(1);
        Assert.Null(Find("Dummy"));
        Assert.False(Find<EnemyHealth>("Far").poisoned);
    }

    [Fact]
    public void VineWrapRootsAChaserPassedUnderWhileBurrowingForAWhile()
    {
        Burrow.burrowTimer = 1.5f;
        // Holds both vine wrap (5) and burrow (8), so the chaser reaching the burrowed player is
        // rooted.
        Room(() => Rooms.Chaser(new Vector3(4, -2.5f), Enemies), 5, 8);
        var chaser = Find<V2MoveToPlayer>("Chaser");
        Hold(KeyCode.LeftShift, 1);
        Assert.False(chaser.enabled);
        Assert.NotNull(chaser.transform.Find("Vines(Clone)"));
        Assert.Equal(0.6f, Burrow.burrowTimer, 1);

        Run(3);
        Assert.True(chaser.enabled);
        // Three seconds later the chaser moves again and its vines are gone.
        Assert.Null(chaser.transform.Find("Vines(Clone)"));
    }
}
