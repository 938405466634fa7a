/*
 * Starts this object's music at the offset ToItemRoom stored in startTime.
 */
using UnityEngine;

public class IRSongStarter : MonoBehaviour{
    public static float startTime;
    void Start(){
        AudioSource aS = GetComponent<AudioSource>();
        aS.time = startTime;
        aS.Play();
    }
}
