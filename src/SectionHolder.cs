/*
 * Holds the section number that SectionFinder copies when an object enters this bound.
 */
using UnityEngine;

public class SectionHolder : MonoBehaviour
{
    public int section = 1;
}
