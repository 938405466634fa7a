using UnityEngine;

public class CreditsScroll : MonoBehaviour
{
    private RectTransform rt;

    // Start is called before the first frame update
    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Scrolls up 50 units per second of scaled time and stops at 1200. It does not move while
        // timeScale is 0.
        if (rt.anchoredPosition.y < 1200)
        {
            rt.anchoredPosition = rt.anchoredPosition + new Vector2(0, 50 * Time.deltaTime);
        }
    }
}
