/*
 * Launches the bullet with one impulse of bulletSpeed along its local up axis.
 */
using UnityEngine;

public class BulletMove : MonoBehaviour
{
    public float bulletSpeed = 2f;

    private void Start()
    {
        gameObject.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(0, bulletSpeed), ForceMode2D.Impulse);
    }
}
