/*
 * Bobs the object vertically by adding a sine of game time each frame; speed sets the rate, scale
 * divides the amplitude and positive flips the phase.
 */
using UnityEngine;

public class EnemyBob : MonoBehaviour
{
    public bool positive = true;
    public float scale = 2500f;
    public float speed = 2f;


    void Update()
    {
        if (Time.timeScale != 0)
        {
            if (positive)
            {
                transform.position += Vector3.up * Mathf.Sin(Time.time * speed) / scale;
            }
            else
            {
                transform.position -= Vector3.up * Mathf.Sin(Time.time * speed) / scale;
            }
        }
        
    }
}
