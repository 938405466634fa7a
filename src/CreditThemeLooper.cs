using UnityEngine;

public class CreditThemeLooper : MonoBehaviour
{
    // Start is called before the first frame update
    private AudioSource aS;
    void Start()
    {
        aS = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (aS.time >= 58)
        {
            // Stop rewinds to zero, so Play restarts from the beginning.
            aS.Stop();
            aS.Play();
        }
    }
}
