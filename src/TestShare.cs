/*
 * Shares the screen through SPAndroidShare one second after start, asks for permission first if it
 * is missing, and tries once more when the app resumes.
 */
using UnityEngine;
using System.Collections;
using StuckPixel;

public class TestShare : MonoBehaviour
{

    private bool ask = false;

    public Material thisMat;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("WaitToShare");
    }

    IEnumerator WaitToShare()
    {

        yield return new WaitForSeconds(1.0f);
        // Waits until rendering has finished so the current frame is complete before the share
        // call.
        yield return new WaitForEndOfFrame();

        if (SPAndroidShare.CheckPermissions())
            SPAndroidShare.ShareScreenBytes("Check this!", "Look at my score!", true, true);
        else
        {
            ask = true;
            SPAndroidShare.AskPermission();
        }

    }

    void OnApplicationPause(bool state)
    {

        // A false state means the app is resuming, and ask limits this to resumes that follow a
        // permission request.
        if (SPAndroidShare.GetSDKLevel() >= 23 && !state && ask)
        {
            ask = false;
            if (SPAndroidShare.CheckPermissions())
                StartCoroutine("Screenshot");
        }

    }

    IEnumerator Screenshot()
    {
        yield return new WaitForEndOfFrame();
        SPAndroidShare.ShareScreenBytes("Check this!", "Look at my score!", true, true);
    }


}
