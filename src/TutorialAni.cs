/*
 * Plays the player's tutorial animation at scene start and blocks movement and shooting for 3.5
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialAni : MonoBehaviour
{
    private string playerName = "Player";
    private Animator a;
    private PlayerMove pm;
    private PlayerShoot ps;

    void Start(){
        a = GameObject.Find(playerName).GetComponent<Animator>();
        pm = GameObject.Find(playerName).GetComponent<PlayerMove>();
        ps = GameObject.Find(playerName).GetComponent<PlayerShoot>();
        a.SetTrigger("Tutorial");
        pm.enabled = false;
        ps.enabled = false;
        StartCoroutine(wait());
    }

    IEnumerator wait(){
        // Scaled time is used here, so a pause stretches the lockout.
        yield return new WaitForSeconds(3.5f);
        pm.enabled = true;
        ps.enabled = true;
    }
}
