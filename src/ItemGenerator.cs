/*
 * Fills one of three upgrade pedestals in an item room, identified by worldIndex 1 to 3. The
 * static counter times tracks which item room the player is in. In Awake, the worldIndex 2
 * instance builds a pool of upgrades not yet active in UpgradeManager and draws three distinct
 * ones into the static final array. In Start, each pedestal shows either a fixed upgrade for rooms
 * 1, 2 and 6, or its own entry in final. The middle pedestal then advances times for the next
 * room.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemGenerator : MonoBehaviour
{
    public Sprite[] icons;
    [SerializeField]
    int worldIndex = 1;
    /// <summary>
    /// Titles, descriptions and icons are parallel arrays indexed by the same upgrade number, which
    /// is also stored in upgradeIndex.
    /// </summary>
    string[] titles = new string[] { "Chlorophyll Rounds", "Plant's-icide", "Watering Can", "Venom Thorns", "Shovel", "Vine Wrap", "Depth Charge", "You shouldnt be seeing this", "Burrow", "You shouldnt be seeing this", "Cell Wall", "Tree!?", "Stun Trap" };
    string[] descriptions = new string[] { "Your max attack speed is lowered. Every third attack does more damage and heals you slightly on hit (Does NOT scale with charge).", "You release corrosive gas around you wherever you walk, causing enemies around you to take damage", "Fully restores your health", "Your thorns are infected. You fire faster, deal less damage per hit, and poison enemies with every attack.", "Gain more energy and regeneration speed for your burrow ability", "Gain speed while burrowing. While burrowed, passing under an enemy roots them in place and refills burrow energy", "Unburrowing creates a small explosion that knocks enemies back and damages them. This effect has a 2 second cooldown", "You shouldnt be seeing this", "Allows the player to dig under bullets and enemies at an increased speed. Only recharges in combat", "You shouldnt be seeing this", "Creates a wall around you that lasts until it has absorbed 8 bullets or has remained alive for 15 seconds. Only recharges in combat, 40 second cooldown.", "Plant a quick growing tree that draws enemies' attention away from you until it dies. Only recharges in combat, 90 second cooldown", "Deploy a trap that stuns the first 3 enemies that step inside it. Disappears after use. Only recharges in combat, 10 second cooldowns" };
    [HideInInspector]
    public static int times = 1;
    [HideInInspector]
    public int upgradeIndex;
    
    Text title;
    Text description;
    /// <summary>
    /// This array is static so that the draw made by the worldIndex 2 instance is visible to the
    /// other two pedestals. Entry worldIndex-1 belongs to each pedestal.
    /// </summary>
    static int[] final = new int[3];
    List<int> possible = new List<int>();
    int startTimes;

    void Awake()
    {
        // times is read in Awake because the middle pedestal increments it in Start. Reading it
        // earlier keeps all three pedestals, and ItemRemover, on the same room number regardless
        // of Start order.
        startTimes = times;
        // Only one instance draws, so all pedestals share a single set of three. Room 6 uses a
        // fixed upgrade and needs no draw.
        if (worldIndex == 2 && startTimes != 6)
        {
            // Upgrades 0 and 3 exclude each other: if either is active, neither is offered again.
            if (!UpgradeManager.activeUpgrades[0] && !UpgradeManager.activeUpgrades[3])
            {
                possible.Add(0);
            }
            if (!UpgradeManager.activeUpgrades[1])
            {
                possible.Add(1);
            }
            if(!UpgradeManager.activeUpgrades[3] && !UpgradeManager.activeUpgrades[0])
            {
                possible.Add(3);
            }
            if (!UpgradeManager.activeUpgrades[4])
            {
                possible.Add(4);
            }
            if(!UpgradeManager.activeUpgrades[5])
            {
                possible.Add(5);
            }
            if(!UpgradeManager.activeUpgrades[6])
            {
                possible.Add(6);
            }
            // The loop draws without replacement, so the three picks are distinct. This needs at
            // least three pool entries. For example, with possible {1,4,5,6} and index 2, it picks
            // 5 and removes it, leaving {1,4,6}.
            for (int i = 0; i < 3; i++)
            {
                int index = Random.Range(0, possible.Count);
                final[i] = possible[index];
                possible.RemoveAt(index);
            }
        }
    }

    void Start()
    {
        title = transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>();
        description = transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>();
        // In the first item room only the middle pedestal stays, offering upgrade 8, and the side
        // pedestals destroy themselves.
        if (startTimes == 1)
        {
            if(worldIndex == 1 || worldIndex == 3)
            {
                Destroy(gameObject);
            }
            else
            {
                GetComponent<SpriteRenderer>().sprite = icons[8];
                title.text = titles[8];
                description.text = descriptions[8];
                upgradeIndex = 8;
            }
        }
        else if (startTimes == 2)
        {
            // In the second item room the pedestals offer fixed upgrades 10, 11 and 12, left to
            // right by worldIndex.
            if(worldIndex == 1)
            {
                GetComponent<SpriteRenderer>().sprite = icons[10];
                title.text = titles[10];
                description.text = descriptions[10];
                upgradeIndex = 10;
            }
            else if(worldIndex == 2)
            {
                GetComponent<SpriteRenderer>().sprite = icons[11];
                title.text = titles[11];
                description.text = descriptions[11];
                upgradeIndex = 11;
            }
            else
            {
                GetComponent<SpriteRenderer>().sprite = icons[12];
                title.text = titles[12];
                description.text = descriptions[12];
                upgradeIndex = 12;
            }
        }
        else if (startTimes == 6)
        {
            // In room 6 only the middle pedestal stays, offering upgrade 2.
            if (worldIndex == 1 || worldIndex == 3)
            {
                Destroy(gameObject);
            }
            else
            {
                GetComponent<SpriteRenderer>().sprite = icons[2];
                title.text = titles[2];
                description.text = descriptions[2];
                upgradeIndex = 2;
            }
        }
        else
        {
            // Any other room shows this pedestal's random pick from the draw made in Awake.
            GetComponent<SpriteRenderer>().sprite = icons[final[worldIndex - 1]];
            title.text = titles[final[worldIndex - 1]];
            description.text = descriptions[final[worldIndex - 1]];
            upgradeIndex = final[worldIndex - 1];
        }
        // Only the middle pedestal advances the room counter, so times increases once per room.
        if(worldIndex == 2)
        {
            times = startTimes + 1;
        }
    }
}
