/*
 * Sits as a child of the player and roots V2MoveToPlayer enemies that the burrowing player passes
 * under. Start looks up Burrow and PlayerMove on the parent and adds bonus burrow speed. On
 * trigger, the enemy's movement is disabled and a vines object is attached that holds it for
 * stunTime. Wrapper later restores the movement. Each new wrap also refills some burrow energy
 * when there is room for it.
 */
using UnityEngine;

public class VineWrap : MonoBehaviour
{
    public GameObject vinesPrefab;
    public float stunTime = 3;
    public float speedupPrecent = .3f;
    public float staminaRecoveredPrecent = .1f;
    Transform cloneHolder;
    PlayerMove pm;
    Burrow b;
    // Start is called before the first frame update
    void Start()
    {
        // Both components come from the parent, so this object must be parented to the player
        // before Start runs.
        b = transform.parent.gameObject.GetComponent<Burrow>();
        pm = transform.parent.gameObject.GetComponent<PlayerMove>();
        // The bonus speed is added once per Start, so each instance stacks another speedupPrecent.
        pm.extraBurrowSpeed += speedupPrecent;
        cloneHolder = GameObject.Find("Clones").GetComponent<Transform>();
        if (cloneHolder == null)
        {
            Debug.LogError("Couldn't find cloneHolder of name Clones");
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only enemies with V2MoveToPlayer are wrapped, and only while the player is burrowing.
        if (collision.transform.tag == "Enemy" && b.burrowing && collision.gameObject.GetComponent<V2MoveToPlayer>() != null)
        {
            // Instantiate names copies "<prefab name>(Clone)", so an existing child by that name
            // means the enemy is already wrapped and is not wrapped twice.
            if (collision.gameObject.transform.Find("Vines(Clone)") == null)
            {
                collision.gameObject.GetComponent<V2MoveToPlayer>().enabled = false;
                collision.gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;

                GameObject vines = Instantiate(vinesPrefab, collision.transform);
                // The Wrapper's fields are set right after Instantiate, before its Start runs, so
                // Wrapper.Start sees a valid wrapped target.
                vines.GetComponent<Wrapper>().stunT = stunTime;
                vines.GetComponent<Wrapper>().wrapped = collision.gameObject;
                // The refill is skipped entirely if it would pass burrowTime. For example, with a
                // timer of 0.95, a cap of 1 and a refill of 0.1, the result would be 1.05, so the
                // timer stays at 0.95.
                if (Burrow.burrowTimer + staminaRecoveredPrecent <= b.burrowTime)
                {
                    Burrow.burrowTimer += staminaRecoveredPrecent;
                }
            }
        }
    }
}
