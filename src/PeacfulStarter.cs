/*
 * Fades out the main music and turns on the peaceful track once every enemy under "Enemies" is
 * gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class PeacfulStarter : MonoBehaviour{
    private LevelEndChecker enemyHolder;
    private AudioSource aSmain;
    private AudioSource aSpeace;

    private void Start(){
        enemyHolder = GameObject.Find("Enemies").GetComponent<LevelEndChecker>();
        if (enemyHolder == null){
            Debug.LogError("Couldn't find enemy holder of name Enemies with LevelEndCheck script attached");
        }

        // Order matters: the first AudioSource on this object is the main track, the second the
        // peaceful one.
        aSmain = GetComponents<AudioSource>()[0];
        aSpeace = GetComponents<AudioSource>()[1];
    }

    void Update(){
        if (enemyHolder.levelDone){
            if (aSmain.volume > 0){
                // Scaled time drives the fade, so it halts while paused. From full volume it takes
                // about 60 seconds to reach zero.
                aSmain.volume -= 0.0167f * Time.deltaTime;
            }

            aSpeace.enabled = true;
        }
    }
}
