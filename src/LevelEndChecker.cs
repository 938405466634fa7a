/*
 * Flags the level done once this object has no children left. Nothing here clears the flag.
 */
using UnityEngine;

public class LevelEndChecker : MonoBehaviour{
    [HideInInspector]
    public bool levelDone;

    void Update(){
        if (transform.childCount == 0){
            levelDone = true;
        }
    }
}
