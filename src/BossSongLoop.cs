using UnityEngine;

public class BossSongLoop : MonoBehaviour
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
        if (!aS.isPlaying)
        {
            // Setting time before Play makes every restart begin fifteen seconds in.
            aS.time = 15;
            aS.Play();
        }
    }
}
