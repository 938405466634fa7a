/*
 * A rotating area effect that poisons every Enemy inside its radius each frame. Start scales the
 * object to the configured size. Update rotates it slowly and finds overlapping colliders. For
 * each enemy it marks the enemy poisoned and tops up poison time and damage.
 */
using UnityEngine;

public class PoisonZone : MonoBehaviour
{
    public float size = 5;
    public float poisonEffectTime = 3;
    public int poisonEffectDamage = 15;
    public float poisonTickSpeed = .5f;

    // Start is called before the first frame update
    void Start()
    {
        transform.localScale = new Vector3(size, size, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // The object rotates 0.1 degrees per frame, so the spin speed depends on frame rate.
        transform.RotateAround(transform.position, Vector3.forward, .1f);
        // The search radius is 10 percent larger than size. For example, size 5 gives a radius of
        // 5.5.
        var c = Physics2D.OverlapCircleAll(transform.position, size * 1.1f);
        for(int i = 0; i < c.Length; i++)
        {
            if(c[i].tag == "Enemy")
            {
                EnemyHealth eh = c[i].gameObject.GetComponent<EnemyHealth>();
                eh.poisoned = true;
                // Duration and damage are only raised, never lowered, so a stronger existing
                // poison is kept. The tick delay is always overwritten.
                if(eh.poisonTime < poisonEffectTime)
                {
                    eh.poisonTime = poisonEffectTime;
                }
                if(eh.poisonDamage < poisonEffectDamage)
                {
                    eh.poisonDamage = poisonEffectDamage;
                }
                eh.poisonHurtDelay = poisonTickSpeed;
            }
        }
    }
}
