/*
 * Switches this object's Animator on once the PlayerEntry on EntryDoor reports gameStarted;
 * nothing here switches it off again.
 */
using UnityEngine;

public class AnimationPause : MonoBehaviour
{
    private Animator animator;
    private PlayerEntry pe;

    private void Start()
    {
        animator = GetComponent<Animator>();
        pe = GameObject.Find("EntryDoor").GetComponent<PlayerEntry>();
    }

    private void Update()
    {
        if (pe.gameStarted)
        {
            animator.enabled = true;
        }
    }
}
