/*
 * Passes a music toggle request to the main camera's VolumeManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeFinder : MonoBehaviour{
    private VolumeManager vm;
    private bool afterStart = false;

    private void Start(){
        vm = Camera.main.GetComponent<VolumeManager>();
        afterStart = true;
    }

    public void startToggleMusic(){
        // Calls arriving before Start has run are ignored, since vm is not yet set.
        if (afterStart){
            vm.toggleMusic();
        }
    }
}
