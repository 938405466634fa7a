// The host's part of the item room, laid out with the names and child indexes its scripts look up.
using UnityEngine;
using UnityEngine.UI;

public static partial class Rooms
{
    /// <summary>An upgrade on offer: child 1 its popup, whose panel (child 0) holds icon, title and description.</summary>
    public static GameObject Upgrade(int worldIndex, Vector3 at)
    {
        GameObject u = Make("Upgrade" + worldIndex, at, null, typeof(SpriteRenderer), typeof(BoxCollider2D));
        u.tag = "Upgrade";
        var generator = u.AddComponent<ItemGenerator>();
        generator.icons = Icons();
        Set(generator, "worldIndex", worldIndex);
        Make("Shadow", u.transform, typeof(SpriteRenderer));
        GameObject popup = Make("Popup", new Vector3(0, 1.5f), u.transform, typeof(RectTransform));
        GameObject panel = Make("Panel", popup.transform, typeof(RectTransform), typeof(Image));
        Make("Icon", panel.transform, typeof(RectTransform), typeof(Image));
        Make("Title", panel.transform, typeof(RectTransform), typeof(Text));
        Make("Description", panel.transform, typeof(RectTransform), typeof(Text));
        return u;
    }

    /// <summary>The item room: the basics, the player in the hatch, HUD, music, three upgrades above the player and the exit door.</summary>
    public static void ItemRoom()
    {
        Basics();
        Player(Vector3.zero);
        Hud(false);
        GameObject.Find("ExitArrow").AddComponent<ExitPointer>().itemRoom = true;

        Music(typeof(IRSongStarter));

        var upgrades = new GameObject[3];
        var pops = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            upgrades[i] = Upgrade(i + 1, new Vector3(4 * i - 4, 2));
            pops[i] = upgrades[i].transform.GetChild(1).gameObject;
        }
        GameObject remover = Make("ItemRemover", null, typeof(AudioSource), typeof(ItemRemover));
        Effect(remover.GetComponent<AudioSource>(), 1);
        Set(remover.GetComponent<ItemRemover>(), "upgrades", upgrades);
        Make("Popuper", null, typeof(Popuper)).GetComponent<Popuper>().pops = pops;
        Make("TextManager", new Vector3(0, 4.5f), null, typeof(RectTransform), typeof(Text));
        Make("ItemTutorial", new Vector3(0, -1), null, typeof(RectTransform), typeof(Text), typeof(TutorialChecker));

        Exit("ItemExitDoor", new Vector3(0, 6.5f), -0.5f, 0.5f, typeof(NextLevelDoor));
        Walls();
    }
}
