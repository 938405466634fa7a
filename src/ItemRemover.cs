/*
 * Decides when an item room is finished and clears the leftover pedestals. It snapshots
 * ItemGenerator.times in Awake, before the middle pedestal increments it in Start. From that
 * snapshot it chooses the completion rule and sets roomDone, which ExitPointer and Popuper read.
 */
using UnityEngine;

public class ItemRemover : MonoBehaviour
{
    [HideInInspector]
    public bool roomDone;
    [SerializeField]
    GameObject[] upgrades = new GameObject[3];
    GameObject textm;
    int startTimes;
    void Awake()
    {
        // Taken in Awake to match the room number each ItemGenerator snapshots, before any
        // increment.
        startTimes = ItemGenerator.times;
    }
    // Start is called before the first frame update
    void Start()
    {
        textm = GameObject.Find("TextManager");
    }

    // Update is called once per frame
    void Update()
    {
        // Rooms 1 and 6 offer one item, with the side pedestals destroyed at start, so the room is
        // done only once every slot compares equal to null.
        if (startTimes == 1 || startTimes == 6)
        {
            if (upgrades[0] == null && upgrades[1] == null && upgrades[2] == null)
            {
                roomDone = true;
                for (int i = 0; i < 3; i++)
                {
                    if (upgrades[i] != null)
                    {
                        Destroy(upgrades[i]);
                    }
                }
            }
        }
        else
        {
            // In three-choice rooms, taking any one pedestal ends the room. The other two and the
            // text manager are then destroyed.
            if (upgrades[0] == null || upgrades[1] == null || upgrades[2] == null)
            {
                Destroy(textm);
                roomDone = true;
                for (int i = 0; i < 3; i++)
                {
                    if (upgrades[i] != null)
                    {
                        Destroy(upgrades[i]);
                    }
                }
            }
        }
    }
}
