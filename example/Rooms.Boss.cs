// The host's layouts for the enemies: an open room, the other shooters, door nodes and sections, the boss room.
using UnityEngine;
using UnityEngine.UI;

public static partial class Rooms
{
    /// <summary>The basics, the player in the hatch, the HUD, the music and an empty Enemies holder.</summary>
    public static Transform Arena()
    {
        Basics();
        Player(Vector3.zero);
        Hud(false);
        Music(typeof(PeacfulStarter));
        return Make("Enemies", null, typeof(LevelEndChecker)).transform;
    }

    /// <summary>An enemy with ChaosShoot, HomingShot, SpreadShot or SniperShot, its sight blocked by walls.</summary>
    public static T Gunner<T>(Vector3 at, Transform holder) where T : MonoBehaviour
    {
        T gun = Enemy(typeof(T).Name, at, holder).AddComponent<T>();
        bool rockets = gun is HomingShot;
        Set(gun, rockets ? "rocket" : "bullet", rockets ? Rocket() : Shot("EnemyBullet", 4, typeof(BulletDie)));
        Set(gun, "layerMask", (LayerMask)(1 << WallLayer));
        return gun;
    }

    public static void Node(Vector3 at, int from, int to)
    {
        GameObject n = Make("DoorNode", at, null);
        n.tag = "DoorNode";
        var info = n.AddComponent<NodeInfo>();
        info.fromSection = from;
        info.toSection = to;
    }

    /// <summary>A SectionBound trigger that SectionFinder reads.</summary>
    public static void Section(Vector3 at, Vector2 size, int section)
    {
        GameObject s = Make("Section", at, null, typeof(BoxCollider2D));
        s.tag = "SectionBound";
        s.GetComponent<BoxCollider2D>().isTrigger = true;
        s.GetComponent<BoxCollider2D>().size = size;
        s.AddComponent<SectionHolder>().section = section;
    }

    /// <summary>
    /// The boss room: an arena with the Boss (its bar's fill at canvas child 0 / child 0, the Eye as its
    /// child), a laser beam parked at the left, the white FadeOut with DeadEnd and the boss song on Music.
    /// </summary>
    public static void BossRoom(int bossHealth = 200)
    {
        Transform holder = Arena();
        GameObject boss = Enemy("Boss", new Vector3(0, 1.5f), holder, bossHealth);
        Transform canvas = boss.transform.GetChild(0);
        canvas.GetChild(0).GetChild(0).SetParent(canvas, false);
        Make("Eye", boss.transform, typeof(SpriteRenderer));

        GameObject lazer = Make("Lazer", new Vector3(-12, -1.5f), null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(LazerDamage));
        lazer.GetComponent<BoxCollider2D>().isTrigger = true;
        lazer.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 12);

        Make("FadeOut", null, typeof(RectTransform), typeof(Image), typeof(DeadEnd)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        GameObject music = GameObject.Find("Music");
        music.GetComponent<AudioSource>().clip = Clip(16);
        music.AddComponent<BossSongLoop>();
    }
}
