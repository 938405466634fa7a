/*
 * Moves this object within a square of side scrollDist around its parent, following the mouse. For
 * example, with scrollDist 5 and the cursor at three quarters of the screen width, x becomes 5 ×
 * 0.75 − 2.5 = 1.25.
 */
using UnityEngine;

public class MouseFollow : MonoBehaviour{
    public float scrollDist = 5;

    private void Update(){
        // The clamp keeps the offset within ±scrollDist/2 even when the cursor leaves the window.
        transform.localPosition = new Vector3(scrollDist * Mathf.Clamp(Input.mousePosition.x / Screen.width, 0f, 1f) - scrollDist / 2,
            scrollDist * Mathf.Clamp(Input.mousePosition.y / Screen.height, 0f, 1f) - scrollDist / 2, transform.position.z);
    }
}
