// The host's part of a scene: lays out in code the objects a scene of the game holds, with the names, tags,
// layers and child indexes the scripts look up. Art is a blank Sprite and every sound a silent clip.
// The example and the tests both lay out their scenes through this class.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Rooms
{
    public const int WallLayer = 8;
    public const int EnemyLayer = 9;

    /// <summary>The build's scene list: the menu, the tutorial, levels 2 to 12, the boss, the item room, the credits.</summary>
    public static readonly string[] Scenes =
    {
        "MainMenu", "Tutorial", "Level1", "Level2", "Level3", "Level4", "Level5", "Level6", "Level7", "Level8",
        "Level9", "Level10", "Level11", "BossRoom", "ItemRoom", "CreditScene"
    };

    public static GameObject Make(string name, Transform parent, params Type[] components) =>
        Make(name, Vector3.zero, parent, components);

    public static GameObject Make(string name, Vector3 localPosition, Transform parent, params Type[] components)
    {
        var g = new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent, false);
        }
        g.transform.localPosition = localPosition;
        foreach (Type t in components)
        {
            g.AddComponent(t);
        }
        return g;
    }

    /// <summary>Sets a field as the scene file would, private [SerializeField] ones too.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    public static AudioClip Clip(float seconds) => AudioClip.Create("silence", (int)(seconds * 1000), 1, 1000, false);

    public static Sprite[] Icons()
    {
        var icons = new Sprite[13];
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i] = new Sprite { name = "icon" + i };
        }
        return icons;
    }

    /// <summary>A sound effect's source: its clip and no play on awake, so it sounds only when a script plays it.</summary>
    public static void Effect(AudioSource source, float seconds)
    {
        source.clip = Clip(seconds);
        source.playOnAwake = false;
    }

    public static void Sounds(GameObject g, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Effect(g.AddComponent<AudioSource>(), 2);
        }
    }

    public static Gradient Fade(Color from, Color to)
    {
        var g = new Gradient();
        g.SetKeys(new[] { new GradientColorKey(from, 0), new GradientColorKey(to, 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        return g;
    }

    public static GameObject Particles(string name) => EngineLoop.Prefab(name).AddComponent<ParticleSystem>().gameObject;

    /// <summary>A bullet prefab: a trigger circle on a body, pushed by BulletMove, ended by its die script.</summary>
    public static GameObject Shot(string name, float speed, Type die)
    {
        GameObject b = EngineLoop.Prefab(name);
        b.AddComponent<Rigidbody2D>();
        b.AddComponent<SpriteRenderer>();
        var c = b.AddComponent<CircleCollider2D>();
        c.isTrigger = true;
        c.radius = 0.15f;
        b.AddComponent<BulletMove>().bulletSpeed = speed;
        Set(b.AddComponent(die), "particles", Particles("HitParticles"));
        return b;
    }

    public static GameObject Rocket()
    {
        GameObject r = EngineLoop.Prefab("Rocket");
        r.AddComponent<Rigidbody2D>();
        r.AddComponent<SpriteRenderer>();
        var c = r.AddComponent<CircleCollider2D>();
        c.isTrigger = true;
        c.radius = 0.2f;
        r.AddComponent<RocketMove>().turnSpeed = 180;
        var die = r.AddComponent<RocketDie>();
        die.bullet = Shot("EnemyBullet", 3, typeof(BulletDie));
        die.explodeEffect = Particles("Explosion");
        return r;
    }

    public static GameObject Wall(Vector3 at, Vector2 size)
    {
        GameObject w = Make("Wall", at, null, typeof(BoxCollider2D));
        w.tag = "Wall";
        w.layer = WallLayer;
        w.GetComponent<BoxCollider2D>().size = size;
        return w;
    }

    /// <summary>A door with its two panels as children 0 and 1.</summary>
    static GameObject Door(string name, Vector3 at, float left, float right, params Type[] components)
    {
        GameObject d = Make(name, at, null, components);
        Make("Panel0", new Vector3(left, 0), d.transform, typeof(SpriteRenderer));
        Make("Panel1", new Vector3(right, 0), d.transform, typeof(SpriteRenderer));
        return d;
    }

    public static GameObject MainCamera()
    {
        GameObject cam = Make("Main Camera", new Vector3(0, 0, -10), null, typeof(Camera), typeof(AudioSource));
        cam.tag = "MainCamera";
        return cam;
    }

    /// <summary>The camera, Clones, the difficulty holder and, where the player enters by it, the hatch below the origin.</summary>
    public static void Basics(bool hatch = true)
    {
        MainCamera();
        Make("Clones", null);
        Make("Difficulty", null, typeof(DifficutlyManagement));
        if (hatch)
        {
            Effect(Door("EntryDoor", new Vector3(-0.5f, -4), -1, 2, typeof(PlayerEntry), typeof(AudioSource)).GetComponent<AudioSource>(), 1);
        }
    }

    /// <summary>An exit: a door with a 2 by 1 trigger, its opening sound and the script that leads out.</summary>
    public static GameObject Exit(string name, Vector3 at, float left, float right, Type script)
    {
        GameObject exit = Door(name, at, left, right, typeof(BoxCollider2D), typeof(AudioSource), script);
        exit.GetComponent<BoxCollider2D>().isTrigger = true;
        exit.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
        Effect(exit.GetComponent<AudioSource>(), 1);
        return exit;
    }

    /// <summary>Walls above and to the sides of a room.</summary>
    public static void Walls()
    {
        Wall(new Vector3(0, 7.5f), new Vector2(20, 1));
        Wall(new Vector3(-10, 0), new Vector2(1, 16));
        Wall(new Vector3(10, 0), new Vector2(1, 16));
    }

    /// <summary>
    /// The player: audio sources 0 to 6 as PlayerShoot, PlayerHealth and Burrow index them, and children
    /// 0 aim, 1 shadow, 2 light, 3 cell wall, 4 burrow particles, 5 vine wrap, 6 plant's-icide, 7 charge particles.
    /// </summary>
    public static GameObject Player(Vector3 at)
    {
        GameObject p = Make("Player", at, null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(ParticleSystem));
        p.tag = "Player";
        p.GetComponent<CircleCollider2D>().radius = 0.4f;
        Sounds(p, 7);
        p.AddComponent<PlayerMove>().speed = 5;
        var shoot = p.AddComponent<PlayerShoot>();
        shoot.bullet = Shot("Thorn", 12, typeof(PlayerBulletDie));
        shoot.chlorophyllBullet = Shot("ChlorophyllThorn", 12, typeof(ChlorophyllDie));
        shoot.venomThorn = Shot("VenomThorn", 12, typeof(VenomDie));
        shoot.chargeShot = Clip(1);
        shoot.g = Fade(Color.white, Color.red);
        p.AddComponent<PlayerHealth>();
        var ai = p.AddComponent<ActiveItem>();
        ai.icons = Icons();
        ai.treePrefab = Tree();
        ai.stunTrapPrefab = StunTrap();
        ai.layerMask = (1 << WallLayer) | (1 << EnemyLayer);
        p.AddComponent<Burrow>().enabled = false;
        p.AddComponent<UpgradeManager>();
        p.AddComponent<SectionFinder>();

        Make("Aim", p.transform, typeof(MouseFollow));
        Make("Shadow", p.transform, typeof(SpriteRenderer));
        Make("Light", p.transform);
        GameObject wall = Make("CellWall", p.transform, typeof(SpriteRenderer), typeof(CircleCollider2D));
        wall.tag = "CellWall";
        wall.transform.localScale = Vector3.zero;
        wall.GetComponent<CircleCollider2D>().radius = 1.2f;
        wall.GetComponent<CircleCollider2D>().enabled = false;
        Make("BurrowParticles", p.transform, typeof(ParticleSystem));
        GameObject vines = Make("VineWrap", p.transform, typeof(CircleCollider2D), typeof(VineWrap));
        vines.GetComponent<CircleCollider2D>().isTrigger = true;
        vines.GetComponent<VineWrap>().vinesPrefab = EngineLoop.Prefab("Vines").AddComponent<Wrapper>().gameObject;
        vines.SetActive(false);
        Make("Plantsicide", p.transform, typeof(PoisonZone)).SetActive(false);
        Make("ChargeParticles", p.transform, typeof(ParticleSystem));
        return p;
    }

    /// <summary>The tree prefab: child 0 holds the health slider as its child 0.</summary>
    public static GameObject Tree()
    {
        GameObject t = EngineLoop.Prefab("Tree");
        t.tag = "Tree";
        t.AddComponent<SpriteRenderer>();
        t.AddComponent<Animator>();
        t.AddComponent<CircleCollider2D>().radius = 0.35f;
        t.AddComponent<TreeKnocker>();
        GameObject canvas = Make("TreeCanvas", t.transform, typeof(RectTransform));
        Make("TreeHealth", canvas.transform, typeof(RectTransform), typeof(Slider));
        return t;
    }

    public static GameObject StunTrap()
    {
        GameObject s = EngineLoop.Prefab("StunTrap");
        s.transform.localScale = Vector3.zero;
        s.AddComponent<SpriteRenderer>();
        s.AddComponent<CircleCollider2D>().isTrigger = true;
        var stunner = s.AddComponent<Stunner>();
        stunner.stunPrefab = EngineLoop.Prefab("Stun");
        stunner.smallStunPrefab = EngineLoop.Prefab("SmallStun");
        return s;
    }

    /// <summary>
    /// The player's UI: MainCanvas with the exit arrow and the charge bar as child 2 (backer 0, icon 1),
    /// PHealthBar with the burrow bar as child 4, and the death screen's three buttons.
    /// </summary>
    public static void Hud(bool exitArrow = true)
    {
        GameObject canvas = Make("MainCanvas", null, typeof(RectTransform));
        GameObject arrow = Make("ExitArrow", canvas.transform, typeof(RectTransform), typeof(Image));
        if (exitArrow)
        {
            arrow.AddComponent<ExitPointer>();
        }
        Make("Score", canvas.transform, typeof(RectTransform));
        GameObject charge = Make("ChargeBar", canvas.transform, typeof(RectTransform), typeof(Slider));
        Make("Backer", charge.transform, typeof(RectTransform), typeof(Image));
        Make("Icon", charge.transform, typeof(RectTransform), typeof(Image));
        charge.SetActive(false);

        GameObject health = Make("PHealthBar", null, typeof(RectTransform), typeof(Slider));
        foreach (string part in new[] { "Fill", "Border", "Heart", "Label" })
        {
            Make(part, health.transform, typeof(RectTransform), typeof(Image));
        }
        GameObject burrow = Make("BurrowBar", health.transform, typeof(RectTransform), typeof(Slider));
        Make("Fill", burrow.transform, typeof(RectTransform), typeof(Image));
        burrow.SetActive(false);

        GameObject death = Make("DeathScreenHolder", null, typeof(RectTransform));
        GameObject buttons = Make("DeathButtons", death.transform, typeof(RectTransform));
        foreach (string part in new[] { "Retry", "Menu", "Quit" })
        {
            Make(part, buttons.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        buttons.SetActive(false);
    }

    /// <summary>
    /// The music, each track playing on awake: 0 the room's track, 1 the peaceful track, 2 the death theme;
    /// the last two start off.
    /// </summary>
    public static GameObject Music(Type starter)
    {
        GameObject m = Make("Music", null);
        for (int i = 0; i < 3; i++)
        {
            m.AddComponent<AudioSource>().clip = Clip(60);
        }
        m.GetComponents<AudioSource>()[1].enabled = false;
        m.GetComponents<AudioSource>()[2].enabled = false;
        m.AddComponent<DeathThemeStart>();
        m.AddComponent(starter);
        return m;
    }

    /// <summary>An enemy with two audio sources (shot, hit) and a health bar canvas holding the slider and its fill as child 1.</summary>
    public static GameObject Enemy(string name, Vector3 at, Transform holder, int maxHealth = 25)
    {
        GameObject e = Make(name, at, holder, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(SectionFinder));
        e.tag = "Enemy";
        e.layer = EnemyLayer;
        e.GetComponent<CircleCollider2D>().radius = 0.4f;
        Sounds(e, 2);
        var health = e.AddComponent<EnemyHealth>();
        health.maxHealth = maxHealth;
        health.g = Fade(Color.red, Color.green);
        health.p = Fade(Color.black, Color.green);
        health.deathEffect = Particles("DeathEffect");
        GameObject canvas = Make("HealthCanvas", new Vector3(0, 0.7f), e.transform, typeof(RectTransform));
        GameObject bar = Make("HealthBar", canvas.transform, typeof(RectTransform), typeof(Slider));
        Make("Background", bar.transform, typeof(RectTransform), typeof(Image));
        Make("Fill", bar.transform, typeof(RectTransform), typeof(Image));
        return e;
    }

    public static V2MoveToPlayer Chaser(Vector3 at, Transform holder)
    {
        var chaser = Enemy("Chaser", at, holder).AddComponent<V2MoveToPlayer>();
        chaser.layerMask = 1 << WallLayer;
        return chaser;
    }

    public static BurstShot Shooter(Vector3 at, Transform holder)
    {
        var shooter = Enemy("Shooter", at, holder).AddComponent<BurstShot>();
        shooter.bullet = Shot("EnemyBullet", 4, typeof(BulletDie));
        shooter.layerMask = 1 << WallLayer;
        return shooter;
    }

    /// <summary>
    /// A combat room at the given build index: the basics, the player in the hatch, the HUD, the music,
    /// Enemies holding a chaser and a burst shooter, the exit door above and walls round the room.
    /// </summary>
    public static void CombatRoom()
    {
        Basics();
        Player(Vector3.zero);
        Hud();
        Music(typeof(PeacfulStarter));
        GameObject enemies = Make("Enemies", null, typeof(LevelEndChecker));
        Chaser(new Vector3(-5, 3), enemies.transform);
        Shooter(new Vector3(5, 2), enemies.transform);
        Exit("ExitDoor", new Vector3(0, 6.5f), 0.5f, -0.5f, typeof(ToItemRoom));
        Walls();
    }
}
