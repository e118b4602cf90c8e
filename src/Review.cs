/*
 * Grants one-time diamond rewards after sending the player to an external store or social page,
 * and records in ObscuredPrefs that each offer was taken. ReviewReward and GoodReWard hide their
 * panel, set a flag and start ReviewDiaGet. That coroutine animates the dia icon toward finishPos,
 * plays a sound, and only then adds the amount through Prefs. SurikenReWard only opens a page and
 * sets its flag, with no diamonds. Start must have found the PlayerPrefs object before a reward
 * coroutine reaches its Prefs calls.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.Examples;
using DG.Tweening;
using UnityEngine;

public class Review : MonoBehaviour
{
    public GameObject dia;
    public Transform finishPos;

    public GameObject reviewPanel;
    public GameObject goodPanel;
    public GameObject shurikenPanel;

    Prefs PF;
    void Start()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }


    public void ReviewReward()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.EldaLin.DoveGame");
        reviewPanel.SetActive(false);
        StartCoroutine(ReviewDiaGet(5));
        ObscuredPrefs.SetBool("REVIEW", true);
        ObscuredPrefs.Save();
    }

    public void GoodReWard()
    {
        Application.OpenURL("https://www.facebook.com/eldalinpage/");
        goodPanel.SetActive(false);
        StartCoroutine(ReviewDiaGet(10));
        ObscuredPrefs.SetBool("GOOD", true);
        ObscuredPrefs.Save();
    }

    public void SurikenReWard()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.eldalin.boomerang");
        shurikenPanel.SetActive(false);
        ObscuredPrefs.SetBool("SHURIKEN2REWARD", true);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Runs about 1.9 seconds in total (0.5 + 0.3 + 0.8 + 0.2 + 0.1). The count is added only at
    /// the end, so if the object is disabled mid-animation the coroutine stops and no diamonds are
    /// added.
    /// </summary>
    IEnumerator ReviewDiaGet(int num)
    {
        yield return new WaitForSeconds(0.5f);
        PF.EG.TextCreate(num, dia.transform);
        dia.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        dia.transform.DOMove(finishPos.position, 0.8f);
        PF.SM.Dia();
        yield return new WaitForSeconds(0.8f);
        // Puts the icon back at scale 1.2 at the world origin so the next reward animation starts
        // from the same place.
        dia.transform.localScale = new Vector2(1.2f, 1.2f);
        dia.transform.position = new Vector2(0, 0);
        dia.gameObject.SetActive(false);
        PF.EG.eggTextPrefab.SetActive(false);
        // Pulses finishPos to 1.3 and back, then pins it to exactly 1 in case the tween stopped
        // short.
        finishPos.transform.DOScale(1.3f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        finishPos.transform.DOScale(1, 0.1f);
        yield return new WaitForSeconds(0.1f);
        finishPos.transform.localScale = new Vector2(1, 1);



        PF.CountPlus("DIA", num);
        PF.DiaCreate();

    }
}
