/*
 * Plays a hover or click clip as a one-shot on this object's AudioSource, which keeps playing even
 * while the listener is paused.
 */
using UnityEngine;

public class ButtonSounds : MonoBehaviour
{
    public AudioClip hoverSound; 
    public AudioClip clickSound; 
    private AudioSource aS;

    void Start(){
        aS = GetComponent<AudioSource>();
        aS.ignoreListenerPause = true;
    }

    public void hover(){
        aS.PlayOneShot(hoverSound);
    }

    public void click(){
        aS.PlayOneShot(clickSound);
    }
}
