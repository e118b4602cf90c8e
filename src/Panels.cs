/*
 * Handles the main menu's panels: each toggle button opens one panel and closes the rest, and the
 * Escape key either closes whatever is open or asks whether to quit. AllPanelActiveFalse is the
 * shared reset every toggle runs first. It hides all panels, restores the button tints cached in
 * Start and marks the shared Prefs state as "no panel open" through isPanel. A separate macro
 * check pauses game time until the player types back a random number.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panels : MonoBehaviour
{
    public Image[] BtnArr;
    /// <summary>
    /// Original tints of BtnArr, filled in Start, so BtnColor can fade the buttons back after they
    /// were greyed.
    /// </summary>
    private Color[] btnColor;

    public GameObject itemPanel;
    public GameObject dovebuyPanel;
    public GameObject dogamPanel;
    public GameObject dogamPopupPanel;
    public GameObject trophyPanel;
    public GameObject settingPanel;
    public GameObject couponPanel;
    public GameObject exitPanel;
    public GameObject screenPanel;
    public GameObject backArrow;
    public GameObject BOLad;
    public GameObject reviewPanel;
    public GameObject goodPanel;
    public GameObject shurikenPanel;
    public GameObject cupidOnPanel;
    public GameObject abilityPanel;
    public GameObject cloudPanel;
    public GameObject diaMarketPanel;
    public GameObject minigamePanel;
    public GameObject factoryPanel;
    public GameObject firstFreeDIA;

    public GameObject macroPanel;
    public Text macroText;
    public Text macroInputText;
    public Button macroMimicBtn;

    private int escapeCount;
    private Prefs PF;

    private void Awake()
    {
        // Every other method reaches shared state through PF, so a scene object named
        // "PlayerPrefs" carrying a Prefs component must exist before this runs.
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }
    // Start is called before the first frame update
    private void Start()
    {
        escapeCount = 0;

        // Indexes match BtnArr one-to-one; BtnColor reads this array, so it must be filled before
        // any panel is closed.
        btnColor = new Color[BtnArr.Length];
        for(int i=0;i< BtnArr.Length; i++)
        {
            btnColor[i] = BtnArr[i].color;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            escapeCount++;
            // Each press schedules a reset of the counter one second later.
            Invoke("EscapeReset", 1.0f);
            // exitPanel is in this list, so the first Escape on a clear screen opens the exit
            // prompt and the second closes it. macroPanel is not in the list and stays up.
            if (itemPanel.activeSelf || dovebuyPanel.activeSelf || dogamPanel.activeSelf || trophyPanel.activeSelf || exitPanel.activeSelf
                || settingPanel.activeSelf || couponPanel.activeSelf || dogamPopupPanel.activeSelf
                || screenPanel.activeSelf || BOLad.activeSelf || reviewPanel.activeSelf || goodPanel.activeSelf
                || cupidOnPanel.activeSelf || abilityPanel.activeSelf || firstFreeDIA.activeSelf || cloudPanel.activeSelf
                || diaMarketPanel.activeSelf || minigamePanel.activeSelf || factoryPanel.activeSelf || shurikenPanel.activeSelf)
            {
                AllPanelActiveFalse();
            }
            else
            {
                exitPanel.SetActive(true);
            }
        }
    }

    private void EscapeReset()
    {
        escapeCount = 0;
    }

    public void ExitBtn()
    {
        Application.Quit();
    }

    public void AllPanelActiveFalse()
    {
        // The toggle methods below set isPanel back to false after calling this, so that
        // assignment must come after this call.
        PF.isPanel = true;
        PF.SM.BTN();

        itemPanel.SetActive(false);
        dovebuyPanel.SetActive(false);
        dogamPanel.SetActive(false);
        dogamPopupPanel.SetActive(false);
        trophyPanel.SetActive(false);
        exitPanel.SetActive(false);
        couponPanel.SetActive(false);
        settingPanel.SetActive(false);
        screenPanel.SetActive(false);
        // The back arrow is hidden with the panels, and each toggle shows it again.
        backArrow.SetActive(false);
        BOLad.SetActive(false);
        reviewPanel.SetActive(false);
        goodPanel.SetActive(false);
        shurikenPanel.SetActive(false);
        cupidOnPanel.SetActive(false);
        cloudPanel.SetActive(false);
        diaMarketPanel.SetActive(false);
        minigamePanel.SetActive(false);
        factoryPanel.SetActive(false);
        abilityPanel.SetActive(false);
        firstFreeDIA.SetActive(false);
        // Also resets whichever button a toggle had greyed, fading it over 0.2 seconds.
        BtnColor();
        PF.BG.SelectBG();
    }

    private void BtnColor()
    {
        for(int i=0;i< BtnArr.Length; i++)
        {
            BtnArr[i].DOColor(btnColor[i], 0.2f);
        }
    }

    /// <summary>
    /// Swaps settings for the exit prompt without the full reset, so isPanel, the back arrow and
    /// the greyed settings button are left as they were.
    /// </summary>
    public void SettingExitBtn()
    {
        exitPanel.SetActive(true);
        settingPanel.SetActive(false);
    }

    /// <summary>
    /// Every toggle follows the same pattern: if its panel is closed, reset everything, then open
    /// it and grey its button; if it is already open, pressing again just closes all. Button
    /// indices run item 0, dovebuy 1, dogam 2, trophy 3, setting 4, screen 5, diaMarket 6, so
    /// BtnArr needs at least seven entries.
    /// </summary>
    public void ItemActivePanel()
    {
        if (!itemPanel.activeSelf)
        {
            AllPanelActiveFalse();
            itemPanel.SetActive(true);
            backArrow.SetActive(true);
            BtnArr[0].DOColor(Color.gray, 0.2f);
            PF.AdMobCount();
            PF.isPanel = false;
            // Runs after the reset's SelectBG call, so whatever this sets is not overwritten.
            PF.BG.bgPanelOpen();
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void DovebuyActivePanel()
    {
        if (!dovebuyPanel.activeSelf)
        {
            AllPanelActiveFalse();
            dovebuyPanel.SetActive(true);
            backArrow.SetActive(true);
            BtnArr[1].DOColor(Color.gray, 0.2f);
            PF.AdMobCount();
            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void DogamActivePanel()
    {
        if (!dogamPanel.activeSelf)
        {
            AllPanelActiveFalse();
            dogamPanel.SetActive(true);
            backArrow.SetActive(true);
            BtnArr[2].DOColor(Color.gray, 0.2f);
            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void TrophyActivePanel()
    {
        if (!trophyPanel.activeSelf)
        {
            AllPanelActiveFalse();
            trophyPanel.SetActive(true);
            backArrow.SetActive(true);
            BtnArr[3].DOColor(Color.gray, 0.2f);
            PF.isPanel = false;
            PF.TP.MoneyText();
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void SettingActivePanel()
    {
        if (!settingPanel.activeSelf)
        {
            AllPanelActiveFalse();
            settingPanel.SetActive(true);
            backArrow.SetActive(true);
            BtnArr[4].DOColor(Color.gray, 0.2f);
            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void ScreenActivePanel()
    {
        if (!screenPanel.activeSelf)
        {
            AllPanelActiveFalse();
            screenPanel.SetActive(true);
            backArrow.SetActive(true);
            BtnArr[5].DOColor(Color.gray, 0.2f);
            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void CloudActivePanel()
    {
        // Unlike the others, this toggle greys no button.
        if (!cloudPanel.activeSelf)
        {
            AllPanelActiveFalse();
            cloudPanel.SetActive(true);
            backArrow.SetActive(true);
            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void DiaMarketActivePanel()
    {
        if (!diaMarketPanel.activeSelf)
        {
            AllPanelActiveFalse();
            diaMarketPanel.SetActive(true);
            backArrow.SetActive(true);
            BtnArr[6].DOColor(Color.gray, 0.2f);
            PF.isPanel = false;
        }
        else
        {
            AllPanelActiveFalse();
        }
    }

    public void MacroStart()
    {
        // A time scale of zero freezes scaled-time updates, including Invoke timers, until
        // MacroBtn restores it.
        Time.timeScale = 0f;
        macroPanel.SetActive(true);
        // The integer overload of Random.Range excludes its maximum, so the code is 100 to 9999,
        // for example "4821".
        ObscuredInt tmp = (ObscuredInt)Random.Range(100, 10000);
        macroText.text = tmp.ToString();
    }

    public void MacroBtn()
    {
        // This is an exact string comparison, so extra spaces fail. A wrong entry does nothing and
        // leaves the game paused. A match sets the time scale to 1 rather than to any earlier
        // value.
        if(macroInputText.text == macroText.text)
        {
            Time.timeScale = 1.0f;
            macroPanel.SetActive(false);
        }
    }
}
