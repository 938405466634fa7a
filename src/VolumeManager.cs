/*
 * Links a volume slider and a music toggle to audio settings kept in static fields, so the values
 * survive scene changes. Start restores the slider and toggle from those fields. Update copies the
 * slider into AudioListener.volume every frame and sets the mixer's "musicVol" to 0 dB when music
 * is on or -80 dB when it is off. toggleMusic reads the toggle into musicOn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class VolumeManager : MonoBehaviour
{
    public AudioMixer aM;
    public static float masterVolume = 1;
    public static bool musicOn = true;
    private Slider s;
    private Toggle t;

    // Start is called before the first frame update
    void Start()
    {
        s = GameObject.Find("VolumeSlider").GetComponent<Slider>();
        t = GameObject.Find("MusicToggler").GetComponent<Toggle>();
        
        if (s == null)
        {
            Debug.LogError("Could not find object of name \"VolumeSlider\" that has a slider component attached");
        }
        if (t == null)
        {
            Debug.LogError("Could not find object of name \"MusicToggler\" that has a toggle component attached");
        }

        Debug.Log(musicOn);

        s.value = masterVolume;
        if (musicOn == true)
        {
            aM.SetFloat("musicVol", 0f);
        }
        else
        {
            // -80 dB is the lowest AudioMixer attenuation, which mutes the music group.
            aM.SetFloat("musicVol", -80f);
        }

        t.isOn = musicOn;
    }

    // Update is called once per frame
    void Update()
    {
        // Polling every frame means a slider change takes effect without any event handler.
        masterVolume = s.value;
        AudioListener.volume = masterVolume;

        Debug.Log(musicOn);

        if (musicOn == true)
        {
            aM.SetFloat("musicVol", 0f);
        }
        else
        {
            aM.SetFloat("musicVol", -80f);
        }
    }

    public void toggleMusic()
    {
        // Update applies the new musicOn to the mixer on the next frame.
        musicOn = t.isOn;
    }
}
