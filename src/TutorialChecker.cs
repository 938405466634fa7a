using UnityEngine;

public class TutorialChecker : MonoBehaviour
{
    public int wantedTimes = 1;
    private int startTimes;

    private void Awake()
    {
        // Read in Awake so the value is taken before any Start runs. LoadMenu resets times to 1,
        // which is the default wantedTimes.
        startTimes = ItemGenerator.times;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (startTimes != wantedTimes)
        {
            gameObject.SetActive(false);
        }
    }
}
