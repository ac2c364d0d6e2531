/*
 * Runs level entry and exit elevators, chosen by EnteranceElevator. An exit elevator opens while
 * something is in its trigger, and pressing W while it is open hides the player, shows MonkaS and
 * after three seconds reports completion to GameManager. An entrance elevator starts when
 * GameManager's scene-load handler calls LevelEnterance, which plays a timed sequence and then
 * hands the camera back to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElevatorScript : MonoBehaviour {

    public GameObject DoorL, DoorR, MonkaS;

    public bool Open;
    
    public bool EnteranceElevator;

    /// <summary>
    /// Number of colliders currently in the trigger; the doors close when it drops back to zero.
    /// </summary>
    int inside;

    private void Update()
    {
        // The doors slide toward local x of ±2 when open and 0 when closed, easing at rate 4 per
        // second.
        DoorR.transform.localPosition = Vector3.Lerp(DoorR.transform.localPosition, new Vector3(Open ? 2 : 0, 0, 0), 4f * Time.deltaTime);
        DoorL.transform.localPosition = Vector3.Lerp(DoorL.transform.localPosition, new Vector3(Open ? -2 : 0, 0, 0), 4f * Time.deltaTime);

        if(Input.GetKeyDown(KeyCode.W) && Open && !EnteranceElevator)
        {
            GameObject.FindGameObjectWithTag("Player").SetActive(false);
            MonkaS.SetActive(true);
            Open = false;
            StartCoroutine(lvlCompleteCRT());
        }
    }

    IEnumerator lvlCompleteCRT()
    {
        yield return new WaitForSeconds(3f);
        GameManager.instance.LevelComplete(LevelDat.instance);
    }
        

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (!EnteranceElevator)
        {
            inside++;
            Open = true;
        }
    }

    public void LevelEnterance()
    {
        if (EnteranceElevator)
        {
            GameObject p = GameObject.FindGameObjectWithTag("Player");
            p.SetActive(false);
            // The player is moved and saved while inactive, so a later death respawns here.
            p.transform.position = transform.position + new Vector3(-.25f, -1, 0);
            GameManager.instance.QuickSave(p.transform.position);

            CamScript.instance.Target = this.transform;
            StartCoroutine(EnteranceCRT(p));
        }
    }

    /// <summary>
    /// Timeline: 1.5 s closed, then the doors open with MonkaS shown; 1 s later the player appears
    /// and takes the camera; 0.5 s later the doors close.
    /// </summary>
    IEnumerator EnteranceCRT(GameObject _player)
    {
        yield return new WaitForSeconds(1.5f);
        MonkaS.SetActive(true);
        Open = true;
        yield return new WaitForSeconds(1f);
        MonkaS.SetActive(false);
        _player.SetActive(true);
        CamScript.instance.Target = _player.transform;
        yield return new WaitForSeconds(.5f);
        Open = false;
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        // Closes only when the last thing inside leaves.
        if (!EnteranceElevator && --inside == 0)
        {
            Open = false;
        }
    }
}
