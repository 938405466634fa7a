/*
 * Plays a white fade-in after arriving from a boss fight, controlled by the static fromBoss flag
 * set elsewhere. When the flag is set, Start resets time scale and makes the "Fade In" image fully
 * opaque. Update then lowers its alpha until it is clear and destroys this object. Without the
 * flag, the object destroys itself at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour
{
    public static bool fromBoss;
    Image whiteFade;
    // Start is called before the first frame update
    void Start()
    {
        whiteFade = GameObject.Find("Fade In").GetComponent<Image>();
        if (fromBoss)
        {
            // Time scale is restored to normal speed so the deltaTime-based fade actually
            // progresses.
            Time.timeScale = 1;
            whiteFade.color = new(1, 1, 1, 1);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (fromBoss)
        {
            if (whiteFade.color.a > 0)
            {
                // At 0.3 alpha per second, the fade from 1 to 0 takes about 3.3 seconds.
                whiteFade.color -= new Color(0, 0, 0, .3f * Time.deltaTime);
            }
            else
            {
                Destroy(gameObject);
            }
        }

    }
}
