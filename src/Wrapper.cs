/*
 * Holds a wrapped enemy in place for stunT seconds and then releases it. VineWrap sets wrapped and
 * stunT right after creating this object. Update zeroes the enemy's velocity while time remains.
 * Afterward it re-enables V2MoveToPlayer, restores the Animator, and destroys the vines.
 */
using UnityEngine;

public class Wrapper : MonoBehaviour
{
    [HideInInspector]
    public GameObject wrapped;
    [HideInInspector]
    public float stunT = 99999;
    Rigidbody2D rb2;

    // Start is called before the first frame update
    void Start()
    {
        rb2 = wrapped.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (stunT > 0)
        {
            // Velocity is cleared every frame so outside forces cannot move the enemy while it is
            // wrapped.
            rb2.velocity = Vector3.zero;
            stunT -= Time.deltaTime;
            // Only enemies with maxHealth 40 have their animation frozen during the wrap.
            if (wrapped.GetComponent<EnemyHealth>().maxHealth == 40)
            {
                wrapped.GetComponent<Animator>().enabled = false;
            }
        }
        else
        {
            // Movement is restored before the vines are destroyed. This undoes the disable done by
            // VineWrap.
            wrapped.GetComponent<V2MoveToPlayer>().enabled = true;
            if (wrapped.GetComponent<EnemyHealth>().maxHealth == 40)
            {
                wrapped.GetComponent<Animator>().enabled = true;
            }
            Destroy(gameObject);
        }
    }
}
