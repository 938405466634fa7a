/*
 * Records the section number of the last SectionBound trigger this object entered. V2MoveToPlayer
 * reads it for routing.
 */
using UnityEngine;

public class SectionFinder : MonoBehaviour{
    [HideInInspector]
    public int section;

    private void OnTriggerEnter2D(Collider2D collision){
        if (collision.tag == "SectionBound"){
            section = collision.gameObject.GetComponent<SectionHolder>().section;
        }
    }
}
