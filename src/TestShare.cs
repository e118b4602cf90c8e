/*
 * Shares to Android either an already stored screenshot byte array or a fresh capture of the
 * screen. A fresh capture waits one second and then for end of frame, so the frame is fully
 * rendered. If the plugin's permission check fails, it asks for permission and sets ask.
 * OnApplicationPause then retries the capture when the app resumes on SDK level 23 or later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestShare: MonoBehaviour
{
    bool ask;

    public Material thisMat;
    void Start()
    {


    }
    public void ShareBtn(bool isPicture)
    {
        if (!isPicture)
        {
            StartCoroutine("WaitToShare");
        }
        else if (isPicture)
        {
            // Shares whatever image bytes ScreenshotManager last stored.
            StuckPixel.SPAndroidShare.ShareByteArray(ScreenshotManager._bytes,"비둘기키우기!","함께해요!",true,true);
        }
    }

    IEnumerator WaitToShare()
    {
        yield return new WaitForSeconds(1f);
        yield return new WaitForEndOfFrame();
        if (StuckPixel.SPAndroidShare.CheckPermissions())
        {
            StuckPixel.SPAndroidShare.ShareScreenBytes("비둘기키우기!", "같이해요!", true, true);
        }
        else
        {
            ask = true;
            StuckPixel.SPAndroidShare.AskPermission();
        }
    }



    /// <summary>
    /// Returning from the permission dialog arrives as a pause call with state false. ask is
    /// cleared first, so each request leads to at most one retry.
    /// </summary>
    void OnApplicationPause(bool state)
    {
        if (StuckPixel.SPAndroidShare.GetSDKLevel() >= 23)
        {
            if (!state && ask)
            {

                ask = false;

                if (StuckPixel.SPAndroidShare.CheckPermissions())
                {
                    StartCoroutine("Screenshot");
                }
            }
        }
    }


    IEnumerator Screenshot()
    {
        yield return new WaitForEndOfFrame();
        StuckPixel.SPAndroidShare.ShareScreenBytes("비둘기키우기!", "같이해요!", true, true);
    }



}
