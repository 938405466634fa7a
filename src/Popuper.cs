/*
 * Shows the info popup of the pedestal nearest the player, within 4 units, while the item room is
 * unfinished. It reads ItemGenerator.times after the middle pedestal's Start has incremented it.
 * Because of that, 2 and 7 mean the single-item rooms 1 and 6, where only the middle popup is
 * used. In other rooms it finds the closest remaining popup and swaps visibility when the closest
 * one changes. It destroys itself once any popup is gone.
 */
using UnityEngine;

public class Popuper : MonoBehaviour
{
    [SerializeField]
    public GameObject[] pops = new GameObject[3];
    string playerName = "Player";
    GameObject player;
    ItemRemover iR;
    int lastClosest;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find(playerName);
        if(player == null)
        {
            Debug.LogError("Couldn't find player of name " + playerName);
        }
        iR = GameObject.Find("ItemRemover").GetComponent<ItemRemover>();
        // All popups start hidden, and Update turns on at most one at a time.
        for(int i = 0; i < pops.Length; i++)
        {
            pops[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!iR.roomDone)
        {
            int closestLoop = 0;
            // The value 9999 is a sentinel. It is replaced by the first popup's distance when that
            // popup exists.
            float distance = 9999f;
            // times has already been advanced past the room number, so 2 and 7 are rooms 1 and 6.
            if (ItemGenerator.times == 2 || ItemGenerator.times == 7)
            {
                if ((pops[1].transform.position - player.transform.position).magnitude <= 4)
                {
                    pops[1].SetActive(true);
                }
                else
                {
                    pops[1].SetActive(false);
                }
            }
            else
            {
                // A missing popup means a pedestal was taken, so this object removes itself.
                if (pops[0] != null)
                {
                    distance = (pops[0].transform.position - player.transform.position).magnitude;
                }
                else
                {
                    Destroy(gameObject);
                }
                // A linear search keeps the index of the strictly smallest distance, so ties stay
                // with the lower index.
                for (int i = 0; i < pops.Length; i++)
                {
                    if (pops[i] != null)
                    {
                        if ((pops[i].transform.position - player.transform.position).magnitude < distance)
                        {
                            closestLoop = i;
                            distance = (pops[i].transform.position - player.transform.position).magnitude;
                        }
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }
                if ((pops[closestLoop].transform.position - player.transform.position).magnitude <= 4)
                {
                    pops[closestLoop].SetActive(true);
                    // When the nearest popup changes, the previously shown one is hidden so only
                    // one is visible.
                    if (closestLoop != lastClosest)
                    {
                        if (pops[lastClosest] != null)
                        {
                            pops[lastClosest].SetActive(false);
                        }
                        else
                        {
                            Destroy(gameObject);
                        }
                    }
                    lastClosest = closestLoop;
                }
                else
                {
                    // If even the nearest popup is more than 4 units away, it is hidden.
                    pops[closestLoop].SetActive(false);
                }
            }
        }
    }
}
