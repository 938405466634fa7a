using UnityEngine;

/// <summary>
/// Decoy tree body: enemies that bump it damage the tree and V2 enemies are knocked back.
/// </summary>
public class TreeKnocker : MonoBehaviour
{
    ActiveItem ai;
    // Start is called before the first frame update
    void Start()
    {
        ai = GameObject.Find("Player").GetComponent<ActiveItem>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Enemy")
        {
            ai.tDamage(10);
            if (collision.gameObject.GetComponent<V2MoveToPlayer>() != null)
            {
                if (collision.gameObject.transform.childCount == 4)
                {
                    //checks if v2 has shield collider open (jank coding but it only has one of 5 attributes id need isntanceof for) (also if its insane mode it will have an exra child bc the animator and spriterendererr are in a seperate object) 
                    collision.gameObject.transform.GetChild(3).gameObject.GetComponent<CircleCollider2D>().radius = 0;
                    collision.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                }
                //code to knockback v2
                collision.gameObject.GetComponent<V2MoveToPlayer>().knocked = true;
                var r = collision.gameObject.GetComponent<Rigidbody2D>();
                r.velocity = Vector3.zero;
                // The force pushes the enemy away from the tree, 400 along the unit direction,
                // with drag 4 to slow it down.
                r.AddForce(-(gameObject.transform.position - collision.gameObject.transform.position).normalized * 400);
                r.drag = 4;
            }
        }
    }
}
