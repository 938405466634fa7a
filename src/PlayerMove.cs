/*
 * Moves the player from the raw horizontal and vertical axes, flipping the sprite to face the
 * direction of travel and setting the Moving animator flag. Physics movement runs in FixedUpdate
 * and goes faster while Burrow reports burrowing. speed is also changed from PlayerShoot while a
 * shot is charging.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerMove : MonoBehaviour
{
    public float speed;
    public float extraBurrowSpeed = .3f;
    Vector2 movement;

    Rigidbody2D rb2;
    SpriteRenderer sr;
    Burrow b;
    Animator a;

    void Start()
    {
        rb2 = gameObject.GetComponent<Rigidbody2D>();
        sr = gameObject.GetComponent<SpriteRenderer>();
        a = GetComponent<Animator>();
        b = GetComponent<Burrow>();
    }

    void Update()
    {
        //movement dir
        float h = Input.GetAxisRaw("Horizontal");
        float v = Input.GetAxisRaw("Vertical");
        // Normalised in FixedUpdate, so diagonal input is no faster than straight input.
        movement = new Vector2(h, v);

        if(movement.magnitude > 0){
            a.SetBool("Moving", true);
        } else{
            a.SetBool("Moving", false);
        }

        // With no horizontal input the last facing is kept.
        if (movement.x > 0)
        {
            sr.flipX = true;
        } 

        if (movement.x < 0)
        {
            sr.flipX = false;
        }
    }

    private void FixedUpdate()
    {
        // If Burrow is missing, it is looked up again each physics step and normal speed is used
        // until it is found.
        if(b == null){
            b = GetComponent<Burrow>();
            rb2.MovePosition(rb2.position + movement.normalized * speed * Time.fixedDeltaTime);
        }
        else if (b.burrowing)
            rb2.MovePosition(rb2.position + movement.normalized * (speed + (speed * extraBurrowSpeed) )  * Time.fixedDeltaTime); // makes the player go faster cuz funny
        else
            rb2.MovePosition(rb2.position + movement.normalized * speed * Time.fixedDeltaTime);
    }
}
