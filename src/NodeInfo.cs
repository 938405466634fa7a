/*
 * Marks a door node with the section it leads from and the section it leads to.
 */
using UnityEngine;

public class NodeInfo : MonoBehaviour{
    public int fromSection = 1;
    public int toSection = 2;
}
