/*
 * Exercises enemy behaviour end to end: each test loads Level1 or BossRoom through Load, lays
 * walls, nodes, sections and enemies with the Rooms helpers inside the load callback, then steps
 * EngineLoop.Frame (directly, or through Run and Until) while setting Input keys, axes and the
 * mouse. Assertions read positions, velocities, the bullet clones gathered by Shots, and shared
 * static state such as PlayerHealth.health, UpgradeManager.activeUpgrades, Time.timeScale and the
 * active scene. Each test switches on the upgrades it needs before it loads. Distances, angles and
 * health numbers are measured from the player standing at (0, -2.5) with 60 health once the hatch
 * opens, and every frame is counted as 0.02 s.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : SceneTest
{
    /// <summary>An arena with the given enemies, run for the seconds (the hatch opens at about 2.1).</summary>
    static void Arena(Action<Transform> lay, float run = 3)
    {
        // Load gets the scene name and a callback; the transform Rooms.Arena returns is handed to
        // lay, and the tests pass it on to each enemy helper as h.
        Load("Level1", () => lay(Rooms.Arena()));
        Run(run);
    }

    /// <summary>Runs the seconds and returns each enemy bullet fired meanwhile (still unpushed), with when and where.</summary>
    static List<(float at, Vector3 from, BulletMove shot)> Shots(float seconds)
    {
        var shots = new List<(float at, Vector3 from, BulletMove shot)>();
        Transform clones = Find("Clones").transform;
        // One pass per frame: Shots(5) runs 250 frames and Shots(1.5f) runs 75, and each time
        // stamp counts from this call, not from the level's start.
        for (int f = 1; f <= Math.Round(seconds / 0.02f); f++)
        {
            EngineLoop.Frame();
            for (int i = 0; i < clones.childCount; i++)
            {
                Transform c = clones.GetChild(i);
                // Zero velocity marks a bullet made this frame, before it is pushed, so each
                // bullet is listed once as long as it starts moving by the next frame; its
                // position then is the muzzle point, which the tests compare with the shooter's.
                if (c.name == "EnemyBullet(Clone)" && c.GetComponent<Rigidbody2D>().velocity == Vector2.zero) shots.Add((f * 0.02f, c.position, c.GetComponent<BulletMove>()));
            }
        }
        return shots;
    }

    static void Until(Func<bool> done)
    {
        // Gives up after 500 frames (10 s) without failing when done never holds, so it is the
        // asserts that follow which catch a condition that never came.
        for (int i = 0; i < 500 && !done(); i++) EngineLoop.Frame();
    }

    /// <summary>Degrees between two directions.</summary>
    static float Off(Vector3 a, Vector3 b) => MathF.Acos(Math.Clamp((a.x * b.x + a.y * b.y) / a.magnitude / b.magnitude, -1, 1)) * Mathf.Rad2Deg;

    /// <summary>From a point to where the shooters aim: 0.3 below the player, who stands at (0, -2.5) after the hatch.</summary>
    static Vector3 Aim(Vector3 from) => new Vector3(0, -2.8f) - from;

    static void Fire(Vector3 at, float hold)
    {
        // The target's world point becomes a mouse position through the main camera, so the camera
        // must exist; the left button is then held for hold seconds and let go.
        Input.mousePosition = Camera.main.WorldToScreenPoint(at);
        Input.SetKey(KeyCode.Mouse0, true);
        Run(hold);
        Input.SetKey(KeyCode.Mouse0, false);
    }

    [Fact]
    public void ChaserRunsAtThePlayerSlowsNearItAndDriftsForASecondWhenBumped()
    {
        V2MoveToPlayer chaser = null;
        Arena(h => chaser = Rooms.Chaser(new Vector3(-5, 3), h));
        var rb = chaser.GetComponent<Rigidbody2D>();
        Transform player = Find("Player").transform;
        Assert.Equal(3, rb.velocity.magnitude, 3);
        Assert.InRange(Off(rb.velocity, player.position - chaser.transform.position), 0, 1);

        Until(() => (player.position - chaser.transform.position).magnitude < 1.3f);
        Assert.InRange(rb.velocity.magnitude, 0.1f, 2.5f);
        Until(() => chaser.knocked);
        Run(0.1f);
        // The bump takes the player from 60 to 50, and within 0.1 s the chaser moves within 30° of
        // straight away from the player.
        Assert.Equal(50, PlayerHealth.health);
        Assert.InRange(Off(rb.velocity, chaser.transform.position - player.position), 0, 30);
        // Still knocked 1.0 s after the bump but free by 1.2 s, so the knock lasts between the
        // two, and drag must be back to 0 afterwards.
        Run(0.9f);
        Assert.True(chaser.knocked);
        Run(0.2f);
        Assert.False(chaser.knocked);
        Assert.Equal(0, rb.drag);
    }

    [Fact]
    public void BlockedChaserGoesThroughTheDoorNodesTowardThePlayersSection()
    {
        V2MoveToPlayer chaser = null;
        Arena(h =>
        {
            // The walls along y = 0.5 stand between chaser and player; the nodes at x = 4.5 sit 1
            // above and 1 below that line, and the third node at (-5, 4) lies in section 2 with
            // the chaser.
            Rooms.Wall(new Vector3(-3, 0.5f), new Vector2(12, 0.5f));
            Rooms.Wall(new Vector3(7.5f, 0.5f), new Vector2(3, 0.5f));
            Rooms.Node(new Vector3(4.5f, 1.5f), 2, 1);
            Rooms.Node(new Vector3(4.5f, -0.5f), 1, 2);
            Rooms.Node(new Vector3(-5, 4), 2, 3);
            Rooms.Section(new Vector3(0, -4), new Vector2(20, 9), 1);
            Rooms.Section(new Vector3(0, 4.5f), new Vector2(20, 8), 2);
            chaser = Rooms.Chaser(new Vector3(-3, 3), h);
        }, 2.2f);
        var sf = chaser.GetComponent<SectionFinder>();
        Assert.Equal(2, sf.section);
        Assert.Equal(1, Find<SectionFinder>("Player").section);
        // Moving right at over 2.5 rather than down at the player shows the chaser heads for the
        // nodes at x = 4.5 first.
        Assert.True(chaser.GetComponent<Rigidbody2D>().velocity.x > 2.5f);

        // The first hit, 60 down to 50, must come only once the chaser has crossed into the
        // player's section 1.
        Until(() => PlayerHealth.health < 60);
        Assert.Equal(1, sf.section);
        Assert.Equal(50, PlayerHealth.health);
    }

    [Fact]
    public void ChaserGoesForThePlantedTreeAndCowardsFleeTheNearPlayer()
    {
        UpgradeManager.activeUpgrades[11] = true;
        V2MoveToPlayer chaser = null, cowering = null, open = null;
        Arena(h =>
        {
            chaser = Rooms.Chaser(new Vector3(0, 6), h);
            Rooms.Wall(new Vector3(-1.2f, -0.7f), new Vector2(1, 0.3f));
            (cowering = Rooms.Chaser(new Vector3(-1.2f, -2.2f), h)).coward = true;
            (open = Rooms.Chaser(new Vector3(1, -3.3f), h)).coward = true;
        });
        // The short wall over the first coward blocks its way up from the player, so it must slide
        // left along y = -2.2, while the open one at (1, -3.3) must move right and down, away from
        // the player.
        Assert.Equal(-2.2f, cowering.transform.position.y, 3);
        Assert.True(cowering.transform.position.x < -1.5f);
        Vector3 away = open.transform.position - new Vector3(1, -3.3f);
        Assert.True(away.x > 0 && away.y < 0);

        // Holding the right button with upgrade 11 plants the tree while the player walks right;
        // the chaser at x = 0 must then head straight down at speed 3, toward the tree rather than
        // the moved player.
        Input.SetKey(KeyCode.Mouse1, true);
        Input.SetAxis("Horizontal", 1);
        Run(0.5f);
        Assert.NotNull(Find("Tree(Clone)"));
        Vector2 v = chaser.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(0, v.x, 3);
        Assert.Equal(-3, v.y, 3);
    }

    [Fact]
    public void BurstShooterFiresThreeShotsThenPausesAndHurtsThePlayer()
    {
        BurstShot gun = null;
        Arena(h => gun = Rooms.Shooter(new Vector3(3, 0), h));
        var shots = Shots(5);
        Assert.Equal(6, shots.Count);
        for (int i = 1; i < 6; i++)
        {
            // Gaps inside a burst are 0.2 to 0.25 s and the gap before the fourth shot (i == 3) is
            // 2 to 2.05 s, so five seconds hold two bursts of three, each within 10.5° of the aim.
            Assert.InRange(shots[i].at - shots[i - 1].at, i == 3 ? 2 : 0.2f, i == 3 ? 2.05f : 0.25f);
            Assert.InRange(Off(shots[i].shot.transform.up, Aim(gun.transform.position)), 0, 10.5f);
        }
        // Six shots fired and the player down from 60 to 54.
        Assert.Equal(54, PlayerHealth.health);
    }

    [Fact]
    public void ShootersHoldFireBeforeTheStartOffScreenAndBehindAWallAndSpareThemselves()
    {
        BurstShot gun = null;
        EnemyHealth grunt = null;
        Arena(h =>
        {
            // Only this gun may fire: the others sit behind the wall at x = -1.5 or far out at x =
            // 12, where the name says they are off screen.
            gun = Rooms.Shooter(new Vector3(3, 0), h);
            grunt = Rooms.Enemy("Grunt", new Vector3(1.5f, -1.4f), h).GetComponent<EnemyHealth>();
            Rooms.Wall(new Vector3(-1.5f, 0), new Vector2(0.3f, 6));
            Rooms.Shooter(new Vector3(-3, 1), h);
            Rooms.Gunner<SniperShot>(new Vector3(-3, -1), h);
            Rooms.Gunner<HomingShot>(new Vector3(-3, 2), h);
            Rooms.Gunner<ChaosShoot>(new Vector3(-3, -2), h);
            Rooms.Gunner<SpreadShot>(new Vector3(12, 0), h);
            Rooms.Shooter(new Vector3(12, 2), h);
        }, 0.5f);
        // The arena ran only 0.5 s, so this window ends at 2.0 s, before the hatch opens at about
        // 2.1, and must hold no shots.
        Assert.Empty(Shots(1.5f));
        var shots = Shots(4);
        Assert.NotEmpty(shots);
        Assert.All(shots, s => Assert.Equal(gun.transform.position, s.from));
        Assert.Null(Find("Rocket(Clone)"));
        Assert.Equal(25, gun.GetComponent<EnemyHealth>().health);
        // The grunt at (1.5, -1.4) is exactly halfway from the gun at (3, 0) to the aim point (0,
        // -2.8), so the gun's shots pass through it; the grunt must be hurt while the gun keeps
        // its 25.
        Assert.True(grunt.health < 25);
    }

    [Fact]
    public void EnemyBulletsHitTheRaisedShieldInsteadOfThePlayer()
    {
        UpgradeManager.activeUpgrades[10] = true;
        Arena(h => Rooms.Shooter(new Vector3(3, 0), h));
        Input.SetKey(KeyCode.Mouse1, true);
        // With upgrade 10 the held right button keeps the shield up, and five seconds of shots
        // must leave the player at 60.
        Assert.NotEmpty(Shots(5));
        Assert.Equal(60, PlayerHealth.health);
        Assert.True(Find<ActiveItem>("Player").sheildUp);
    }

    [Fact]
    public void EnemyBulletsWearDownTheTreeTheyAimAt()
    {
        UpgradeManager.activeUpgrades[11] = true;
        Arena(h => Rooms.Shooter(new Vector3(3, 0), h));
        Input.SetKey(KeyCode.Mouse1, true);
        Run(5);
        // The tree's health is read from the Slider under it; anything below 1 means bullets
        // reached it.
        Assert.True(Find("Tree(Clone)").GetComponentInChildren<Slider>().value < 1);
    }

    [Fact]
    public void ChaosShooterFiresOneShotAtThePlayerAndASlowerOneAway()
    {
        ChaosShoot gun = null;
        Arena(h => gun = Rooms.Gunner<ChaosShoot>(new Vector3(3, 0), h), 0.5f);
        var shots = Shots(4.5f);
        // Four shots in two pairs: each pair leaves in one frame, the second 2 to 2.1 s after the
        // first; one goes within 20.5° of the aim at speed 2, the other within 20.5° of the
        // opposite way at speed 0.5.
        Assert.Equal(4, shots.Count);
        Assert.Equal(shots[0].at, shots[1].at);
        Assert.InRange(shots[2].at - shots[0].at, 2, 2.1f);
        Assert.InRange(Off(shots[0].shot.transform.up, Aim(gun.transform.position)), 0, 20.5f);
        Assert.InRange(Off(shots[1].shot.transform.up, Aim(gun.transform.position)), 159.5f, 180);
        Assert.Equal(2, shots[0].shot.bulletSpeed);
        Assert.Equal(0.5f, shots[1].shot.bulletSpeed);
    }

    [Fact]
    public void HomingRocketSteersAfterThePlayerAndBurstsOnItIntoTwelveBullets()
    {
        Arena(h => Rooms.Gunner<HomingShot>(new Vector3(3, 0), h));
        Until(() => Find("Rocket(Clone)"));
        Input.SetAxis("Horizontal", -1);
        Run(0.32f);
        Input.SetAxis("Horizontal", 0);
        // Walking left for 0.32 s must bring the player to about x = -1.5 (checked to one
        // decimal), so a ring of twelve bursting within 0.7 of the player shows the rocket
        // followed.
        Assert.Equal(-1.5f, Find("Player").transform.position.x, 1);
        var ring = Shots(3);
        Assert.Equal(12, ring.Count);
        Assert.All(ring, s => Assert.InRange((s.from - Find("Player").transform.position).magnitude, 0, 0.7f));
        // Everything from the rocket costs the player 5 in all.
        Assert.Equal(55, PlayerHealth.health);
    }

    [Fact]
    public void RocketMeetingThePlayerAndAWallAtOnceBurstsOnce()
    {
        Arena(h => Rooms.Gunner<HomingShot>(new Vector3(3, 0), h));
        Until(() => Find("Rocket(Clone)"));
        // The wall is built where the player stands and the rocket is put on that spot, so both
        // contacts begin in the same step; twelve bullets and a single Explosion clone show it
        // burst only once.
        Rooms.Wall(new Vector3(0, -2.5f), new Vector2(1, 1));
        Find("Rocket(Clone)").transform.position = new Vector3(0, -2.5f);
        Assert.Equal(12, Shots(1).Count);
        Transform clones = Find("Clones").transform;
        Assert.Single(Enumerable.Range(0, clones.childCount), i => clones.GetChild(i).name == "Explosion(Clone)");
    }

    [Fact]
    public void RocketSparesItsShooterForASecondAndBurstsIntoARingWhenItsLifeEnds()
    {
        HomingShot gun = null;
        Arena(h =>
        {
            gun = Rooms.Gunner<HomingShot>(new Vector3(3, 0), h);
            // A slow rocket with a 2 s life, and a shooter with 100 health so that one hit shows
            // plainly as a drop to 95.
            gun.rocketSpeed = 1;
            gun.rocket.GetComponent<RocketDie>().lifetime = 2;
            gun.GetComponent<EnemyHealth>().maxHealth = 100;
        });
        var health = gun.GetComponent<EnemyHealth>();
        Until(() => Find("Rocket(Clone)"));
        Transform rocket = Find("Rocket(Clone)").transform;
        Run(0.7f);
        // Put on its shooter about 0.7 s after launch, the rocket must survive and do no harm; the
        // second time, about 1.4 s after launch, it must burst and cost the shooter 5.
        rocket.position = gun.transform.position;
        Run(0.1f);
        Assert.True(rocket);
        Assert.Equal(100, health.health);
        Run(0.6f);
        rocket.position = gun.transform.position;
        Until(() => !rocket);
        Assert.Equal(95, health.health);

        var ring = Shots(4);
        Assert.Equal(12, ring.Count);
        Vector3 sum = Vector3.zero;
        ring.ForEach(s => sum += s.shot.transform.up);
        // Twelve directions that cancel out, all in one frame, as an evenly spaced ring does:
        // pairs such as 0° and 180° sum to zero.
        Assert.True(sum.magnitude < 0.01f && ring[11].at == ring[0].at);
    }

    [Fact]
    public void SpreadShooterFiresAFanAndTheSniperOneFastHardShotAtThePlayer()
    {
        Arena(h =>
        {
            Rooms.Gunner<SpreadShot>(new Vector3(3, 0), h);
            Rooms.Gunner<SniperShot>(new Vector3(-3, 0), h);
        });
        var shots = Shots(4);
        // Shots from x > 0 are the spread gun's, and its first five make one fan.
        var fan = shots.FindAll(s => s.from.x > 0).GetRange(0, 5);
        var snipe = shots.Find(s => s.from.x < 0).shot;
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(fan[0].at, fan[i].at);
            // Expected angles from the aim run 30, 15, 0, 15, 30 for i = 0 to 4, a fan of five 15°
            // apart centred on the aim.
            Assert.Equal(Math.Abs(i - 2) * 15, Off(fan[i].shot.transform.up, Aim(fan[i].from)), 2);
        }
        // The sniper's shot must be dead on the aim from (-3, 0), at speed 8.
        Assert.Equal(0, Off(snipe.transform.up, Aim(new Vector3(-3, 0))), 2);
        Assert.Equal(8, snipe.bulletSpeed);
    }

    [Fact]
    public void StunnedShootersFireNothingUntilReleased()
    {
        UpgradeManager.activeUpgrades[12] = true;
        SpreadShot spread = null;
        Arena(h =>
        {
            spread = Rooms.Gunner<SpreadShot>(new Vector3(2, -2.5f), h);
            Rooms.Gunner<SniperShot>(new Vector3(-2, -2.5f), h);
        });
        Input.SetKey(KeyCode.Mouse1, true);
        // Upgrade 12 with the right button must switch off the spread script within 0.4 s, keep
        // both guns silent for the next 0.7 s, and within 3.5 s more let both fire again.
        Run(0.4f);
        Assert.False(spread.enabled);
        Assert.Empty(Shots(0.7f));
        var shots = Shots(3.5f);
        Assert.True(spread.enabled);
        Assert.Contains(shots, s => s.from.x < 0);
        Assert.Contains(shots, s => s.from.x > 0);
    }

    [Fact]
    public void HitsLowerTheEnemysHealthAndBarAndTheLastLeavesADeathEffect()
    {
        EnemyHealth grunt = null;
        Arena(h => (grunt = Rooms.Enemy("Grunt", new Vector3(0, 1.5f), h).GetComponent<EnemyHealth>()).gameObject.AddComponent<EnemyBob>());
        Fire(grunt.transform.position, 1);
        Run(0.5f);
        // One second of fire leaves 4 to 6 of 25; the Slider under the grunt must hold the same
        // number, and the Image at child path 0, 0, 1 the colour grunt.g.Evaluate gives for health
        // / 25.
        Assert.InRange(grunt.health, 4, 6);
        Assert.Equal(grunt.health, grunt.GetComponentInChildren<Slider>().value);
        Assert.Equal(grunt.g.Evaluate(grunt.health / 25f), grunt.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().color);
        // With EnemyBob the grunt must move off its start height of 1.5 but stay between 1.4 and
        // 1.6.
        Assert.InRange(grunt.transform.position.y, 1.4f, 1.6f);
        Assert.NotEqual(1.5f, grunt.transform.position.y);

        Fire(grunt.transform.position, 0.5f);
        Run(0.5f);
        // A destroyed Unity object tests false, so the second volley must kill the grunt and leave
        // a DeathEffect clone.
        Assert.False(grunt);
        Assert.NotNull(Find("DeathEffect(Clone)"));
    }

    [Fact]
    public void PoisonTicksUntilItsTimeEndsAndKeepsTheStrongerEffect()
    {
        UpgradeManager.activeUpgrades[1] = UpgradeManager.activeUpgrades[3] = true;
        EnemyHealth grunt = null;
        Arena(h =>
        {
            grunt = Rooms.Enemy("Grunt", new Vector3(0, 4), h, 500).GetComponent<EnemyHealth>();
            Find<PlayerShoot>("Player").thornPoisonDamage = 20;
        });
        // A single 0.02 s press fires once; with upgrades 1 and 3 the grunt goes from 500 to 479
        // by the time it is poisoned, and to 439 after 1.1 s more.
        Fire(grunt.transform.position, 0.02f);
        Until(() => grunt.poisoned);
        Assert.Equal(479, grunt.health);
        Run(1.1f);
        Assert.Equal(439, grunt.health);

        Input.SetAxis("Vertical", 1);
        Run(0.3f);
        Input.SetAxis("Vertical", -1);
        Run(0.4f);
        Input.SetAxis("Vertical", 0);
        // Walking up and back meanwhile must leave poisonDamage at the 20 set on the player.
        Assert.Equal(20, grunt.poisonDamage);
        Run(3.5f);
        Assert.False(grunt.poisoned);
        // Once the poison ends, health must hold for a full second, and the bar colour must match
        // grunt.g.Evaluate for what is left out of 500.
        int left = grunt.health;
        Run(1);
        Assert.Equal(left, grunt.health);
        Assert.Equal(grunt.g.Evaluate(left / 500f), grunt.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().color);
    }

    [Fact]
    public void BeatenBossFadesTheScreenToWhiteAndLoadsTheCredits()
    {
        Load("BossRoom", () => Rooms.BossRoom(15));
        Run(3);
        Fire(Find("Boss").transform.position, 1);
        Run(1);
        Assert.True(Find<EnemyHealth>("Boss").health <= 0);
        // With timeScale at 0 the fade must still be part way (alpha 0.2 to 0.9), so it cannot
        // depend on scaled time, and the boss leaves no DeathEffect.
        Assert.Equal(0, Time.timeScale);
        Assert.InRange(Find<Image>("FadeOut").color.a, 0.2f, 0.9f);
        Assert.Null(Find("DeathEffect(Clone)"));
        Run(2);
        Assert.Equal("CreditScene", SceneManager.GetActiveScene().name);
        Assert.True(FadeIn.fromBoss);
    }

    static void LaserSweep(int item, Action lay = null)
    {
        UpgradeManager.activeUpgrades[item] = true;
        // The extra layout runs inside the load callback, after the boss room is built.
        Load("BossRoom", () => { Rooms.BossRoom(); lay?.Invoke(); });
        Run(3);
        Input.SetKey(KeyCode.Mouse1, true);
        Run(0.6f);
        // After 3 s in the room and 0.6 s holding the right button, the laser is pushed right at
        // 10 for 1.6 s, a 16-unit sweep.
        Find<Rigidbody2D>("Lazer").velocity = new Vector2(10, 0);
        Run(1.6f);
    }

    [Fact]
    public void LaserHurtsThePlayerOtherEnemiesAndTheTreeButNotTheBoss()
    {
        LaserSweep(11, () => Rooms.Enemy("Grunt", new Vector3(-4, -2.5f), Find("Enemies").transform, 100));
        // The sweep costs the player 30 of 60, the grunt 30 of 100 and the tree 0.2 of its bar,
        // and leaves the boss at 200.
        Assert.Equal(30, PlayerHealth.health);
        Assert.Equal(70, Find<EnemyHealth>("Grunt").health);
        Assert.Equal(200, Find<EnemyHealth>("Boss").health);
        Assert.Equal(0.8f, Find("Tree(Clone)").GetComponentInChildren<Slider>().value, 3);
    }

    [Fact]
    public void LaserBreaksTheCellWallAndSparesThePlayerBehindItOnlyOnce()
    {
        LaserSweep(10);
        // With upgrade 10 the first sweep breaks the shield but leaves the player at 60; the sweep
        // back then costs 30.
        Assert.False(Find<ActiveItem>("Player").sheildUp);
        Assert.Equal(60, PlayerHealth.health);

        Find<Rigidbody2D>("Lazer").velocity = new Vector2(-10, 0);
        Run(1.6f);
        Assert.Equal(30, PlayerHealth.health);
    }

    [Fact]
    public void BossSongRestartsFifteenSecondsIn()
    {
        Load("BossRoom", () => Rooms.BossRoom());
        var song = Find<AudioSource>("Music");
        Run(15.9f);
        // If the song jumps back to 15 s when it reaches 16 s, it reads 15.4 at 16.4 s in, inside
        // 15.3 to 15.5, and must still be playing.
        Assert.True(song.time > 15.8f);
        Run(0.5f);
        Assert.True(song.isPlaying);
        Assert.InRange(song.time, 15.3f, 15.5f);
    }
}
