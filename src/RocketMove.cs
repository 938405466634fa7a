/*
 * Homes a rocket on the player, or on ActiveItem's treeClone while item 2 is active. Update stores
 * a turn amount, and FixedUpdate applies it to the Rigidbody2D while driving the rocket forward at
 * rocketSpeed.
 */
using UnityEngine;

public class RocketMove : MonoBehaviour
{
    private string playerName = "Player";
    private GameObject player;
    private Vector2 vectorToPlayer;

    public float rocketSpeed = 2f;
    public float turnSpeed = 1f;
    private float rotateAmount;
    private Rigidbody2D rb2;
    private ActiveItem ai;

    private void Start()
    {
        rb2 = gameObject.GetComponent<Rigidbody2D>();
        player = GameObject.Find(playerName);

        if (player == null)
        {
            Debug.LogError("Couldn't find player of name " + playerName);
        }

        ai = player.GetComponent<ActiveItem>();
    }

    private void Update()
    {
        if(ai.activeItem == 2 && ai.treeActive)
        {
            vectorToPlayer = ai.treeClone.transform.position - transform.position;
        }
        else
        {
            vectorToPlayer = player.transform.position - transform.position;
        }
        
        vectorToPlayer.Normalize();
        // Cross z is positive when the target lies right of up, for example 1 when the target is
        // straight right.
        rotateAmount = Vector3.Cross(vectorToPlayer, transform.up).z;
    }

    private void FixedUpdate()
    {
        // Negating it spins clockwise toward the target, at up to turnSpeed degrees per second.
        rb2.angularVelocity = -rotateAmount * turnSpeed;
        rb2.velocity = transform.up * rocketSpeed;
    }
}
