/*
 * Lets outside calls switch the mimic button's interactable flag and pass three sound requests on
 * through PF.SM, using the Prefs component on the "PlayerPrefs" object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAni : MonoBehaviour
{
    public Button mimic;

    Prefs PF;

    void Start()
    {
        // The sound methods use PF, so they must not run before Start has done this lookup.
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    public void MimicBtnTrue()
    {
        mimic.interactable = true;
    }

    public void MimicBtnFalse()
    {
        mimic.interactable = false;
    }

    public void MimicOpenSound()
    {
        PF.SM.MimicOpen();
    }
    public void MimicWaveSound()
    {
        PF.SM.MimicWave();
    }
    public void BeaverSound()
    {
        PF.SM.BeaverText();
    }
}
