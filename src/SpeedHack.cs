/*
 * Starts the anti-cheat speed-hack detector at Start. When it reports, the hack panel is shown and
 * the app quits three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;

public class SpeedHack : MonoBehaviour
{
    public GameObject hackPanel;

    void Start()
    {
        SpeedHackDetector.StartDetection(OnSpeedHackDetected);
    }

    void OnSpeedHackDetected()
    {
        StartCoroutine(HackOut());
        hackPanel.SetActive(true);


    }

    IEnumerator HackOut()
    {
        yield return new WaitForSeconds(3);
        Application.Quit();
    }

}
