using UnityEngine;

public class TextUnblur : MonoBehaviour
{
    public Font[] fonts;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < fonts.Length; i++)
        {
            // Point filtering keeps pixel fonts sharp. It changes the shared font texture, so
            // every text using these fonts is affected.
            fonts[i].material.mainTexture.filterMode = FilterMode.Point;
        }
    }
}
