/*
 * Puts a cooldown on entry to the mini-game scene and keeps it in ObscuredPrefs. Entering sets
 * MINIGAME0, saves, and loads the scene. While that flag is set, the coroutine started in Start
 * counts MINIGAMETIMECOUNT0 down once per second and rewrites the popup text. When the count drops
 * below zero it clears the flag, resets the count to 300, and unlocks the popup button again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class MiniGame : MonoBehaviour
{
    public GameObject miniGamePanel;
    public Button popupBtn;
    public GameObject popupBtn2;
    public Text popupText;

    void Start()
    {
        StartCoroutine(TimeCount());
    }

    public void MiniGamePopupOpen()
    {
        // The button stays unlocked while the cooldown flag is unset, and TimeCount unlocks it
        // again when the cooldown ends.
        if (ObscuredPrefs.GetBool("MINIGAME"+0, false))
        {
            popupBtn.interactable = false;
            popupBtn2.SetActive(true);
        }

        miniGamePanel.SetActive(true);
    }

    public void GoMiniGameBtn()
    {
        ObscuredPrefs.SetBool("MINIGAME"+0, true);
        ObscuredPrefs.Save();
        SceneManager.LoadScene("MiniGameScene");
    }

    IEnumerator TimeCount()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (ObscuredPrefs.GetBool("MINIGAME"+0, false))
            {
                // The default is 300 seconds. The count is saved between sessions, but it only
                // ticks while this coroutine is running.
                ObscuredInt timeCountCoin = ObscuredPrefs.GetInt("MINIGAMETIMECOUNT"+0, 300);
                timeCountCoin--;
                ObscuredPrefs.SetInt("MINIGAMETIMECOUNT" + 0, timeCountCoin);

                // Starting from 300, the count is 0 after 300 ticks and shows 00:00. Tick 301
                // makes it -1, which triggers the reset, so the text then shows 05:00.
                if (timeCountCoin < 0)
                {
                    ObscuredPrefs.SetBool("MINIGAME"+0, false);
                    ObscuredPrefs.SetInt("MINIGAMETIMECOUNT"+0, 300);
                    popupBtn.interactable = true;
                    popupBtn2.SetActive(false);
                }

                TextCreate(0, timeCountCoin);
                ObscuredPrefs.Save();
            }
        }
    }

    public void TextCreate(int num, int timeCount)
    {
        if (num == 0)
        {
            // This reads the stored value, not the timeCount argument. Integer division runs
            // before FloorToInt, so 299 gives 4 and 59, shown as 04:59.
            float min = Mathf.FloorToInt(ObscuredPrefs.GetInt("MINIGAMETIMECOUNT" + num, 300) / 60);
            float sec = ObscuredPrefs.GetInt("MINIGAMETIMECOUNT" + num, 300) % 60;
            popupText.text = "오락실에 입장하시겠습니까?\n5분마다 입장 가능합니다.\n쿨타임 " + string.Format("{0:00}:{1:00}", min, sec);
        }
    }
}
