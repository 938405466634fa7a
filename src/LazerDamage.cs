/*
 * Applies laser hits on trigger entry: the player takes lDamage, enemies other than the Boss
 * object take it too, and Tree contacts pass it to ActiveItem.tDamage. A CellWall contact calls
 * cwKill and sets stopHit.
 */
using UnityEngine;

public class LazerDamage : MonoBehaviour
{
    private string playerName = "Player";
    public int lDamage = 30;
    private GameObject player;
    private GameObject boss;
    [HideInInspector]
    public bool stopHit;
    private PlayerHealth ph;
    private ActiveItem ai;

    private void Start()
    {
        player = GameObject.Find(playerName);
        if (player == null)
        {
            Debug.LogError("Couldn't find player of name " + playerName);
        }

        // Compared by reference in the trigger, so the laser never damages the Boss object.
        boss = GameObject.Find("Boss");
        ph = player.GetComponent<PlayerHealth>();
        ai = GameObject.Find("Player").GetComponent<ActiveItem>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !stopHit)
        {
            ph.damagePlayer(lDamage);
        }
        else if (collision.tag == "Player")
        {
            // The pass the cell wall blocked spares the player once; the next one hurts again.
            stopHit = false;
        }
        else if (collision.tag == "Enemy" && collision.gameObject != boss)
        {
            collision.gameObject.GetComponent<EnemyHealth>().damageEnemy(lDamage);
        }
        else if (collision.tag == "CellWall")
        {
            // The shield only works when the CellWall contact comes before the player contact.
            ai.cwKill();
            stopHit = true;
        }
        else if (collision.tag == "Tree")
        {
            ai.tDamage(lDamage);
        }
    }
}
