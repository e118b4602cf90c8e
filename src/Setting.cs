/*
 * Drives the settings panel: music and sound button tints, a low frame-rate toggle, coupon
 * redemption and links to community pages. All state lives in ObscuredPrefs. ColorBGM and ColorSFX
 * only read ISBGM and ISSFX, the keys SoundManager's toggles write, and repaint the buttons to
 * match. Start first captures each button's saved or current tint into btnColorArr, so the "on"
 * colour can be restored after the button has been greyed. Each coupon is matched by exact text
 * and pays out once, tracked by a pref whose key is the coupon text itself.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{
    public GameObject settingPanel;
    public GameObject creditPanel;
    public GameObject couponPanel;

    public Color[] btnColorArr;

    public Image colorBGM;
    public Image colorSFX;

    public Text cp_inputText;
    public Text cp_resultText;
    public Image lowImage;

    public Sprite[] lowSprite;
    bool isBGM;
    bool isSfx;
    bool isLow;
    Prefs PF;
    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }
    void Start()
    {
        // Captured before ColorBGM runs, because ColorBGM may set colorBGM.color to gray, and that
        // gray would otherwise be read back as the "on" colour. If COLORBGM was never saved, the
        // inspector colour is used.
        btnColorArr[0] = ObscuredPrefs.GetColor("COLORBGM", colorBGM.color);
        btnColorArr[1] = ObscuredPrefs.GetColor("COLORSFX", colorSFX.color);
        ColorBGM();
        ColorSFX();
        LowCreate();
    }

 

    /// <summary>
    /// True shows the credits panel and false hides it.
    /// </summary>
    public void CreditExitBtn(bool isOnOff)
    {
        if (isOnOff) creditPanel.SetActive(true);
        else if (!isOnOff) creditPanel.SetActive(false);
    }

    public void ColorBGM()
    {
        // Defaults to true, the same default SoundManager uses, so a fresh install shows music as
        // on.
        isBGM = ObscuredPrefs.GetBool("ISBGM", true);
        if (isBGM == false)
        {
            colorBGM.color = Color.gray;
        }
        else if (isBGM == true)
        {
            colorBGM.color = btnColorArr[0];
        }
    }

    public void ColorSFX()
    {
        isSfx = ObscuredPrefs.GetBool("ISSFX", true);
        if (isSfx == false)
        {
            colorSFX.color = Color.gray;
        }
        else if (isSfx == true)
        {
            colorSFX.color = btnColorArr[1];
        }
    }

    public void CouponPanelBtn()
    {
        couponPanel.SetActive(true);
    }
    /// <summary>
    /// Compares the raw input text exactly, so different letter case or extra spaces make a valid
    /// code fail. Any unmatched text reports that the coupon does not exist.
    /// </summary>
    public void CouponOKBtn()
    {
        if (cp_inputText.text == "eldalin")
        {
            CouponReward("eldalin", 50);
        }
        else if (cp_inputText.text == "999999999")
        {
            CouponReward("999999999", 5);
        }
        else if (cp_inputText.text == "가나다라")
        {
            CouponReward("가나다라", 30);
        }

        else if (cp_inputText.text == "500000")
        {
            CouponReward("500000", 50);
        }
        else if (cp_inputText.text == "million")
        {
            CouponReward("million", 100);
        }
        else if (cp_inputText.text == "dove")
        {
            CouponReward("dove", 100);
        }
        else if (cp_inputText.text == "food")
        {
            CouponReward("food", 100);
        }
        else if (cp_inputText.text == "november")
        {
            CouponReward("november", 200);
        }
        else if (cp_inputText.text == "xmas")
        {
            CouponReward("xmas", 100);
        }
        else if (cp_inputText.text == "shuriken")
        {
            CouponReward("shuriken", 300);
        }
        else
        {
            CouponNo();
        }
    }

    /// <summary>
    /// For example, the first valid entry with count 50 finds the flag false, sets and saves it,
    /// and adds 50 DIA. A second entry of the same code finds the flag true and only shows the
    /// already-used message.
    /// </summary>
    void CouponReward(string name, int count)
    {
        bool a = ObscuredPrefs.GetBool(name, false);
        if (a == false)
        {
            cp_resultText.text = "<color=#BB1313>다이아 " + count + "</color>개를 얻었습니다.";
            ObscuredPrefs.SetBool(name, true);
            // Saved immediately so the used flag persists even if the app closes right after
            // redeeming.
            ObscuredPrefs.Save();
            PF.CountPlus("DIA", count);
            PF.DiaCreate();
        }
        else
        {
            cp_resultText.text = "<color=#BB1313>이미 사용한 쿠폰입니다.</color>";
        }
    }
    void CouponNo()
    {
        cp_resultText.text = "<color=#BB1313>존재하지않는 쿠폰입니다.</color>";
    }
    public void CafeLink()
    {
        Application.OpenURL("http://cafe.naver.com/eldalin");
    }
    public void FacebookLink()
    {
        Application.OpenURL("https://www.facebook.com/eldalinpage/");
    }


    /// <summary>
    /// Reads the saved state and flips it. Off to on sets a target frame rate of 30 with
    /// lowSprite[1]; on to off sets 50 with lowSprite[0]. The new state is then saved.
    /// </summary>
    public void LowOnOff()
    {
        isLow = ObscuredPrefs.GetBool("ISLOW", false);
        if (isLow == false)
        {
            isLow = true;
            Application.targetFrameRate = 30;
            lowImage.sprite = lowSprite[1];
        }
        else if (isLow == true)
        {
            isLow = false;
            Application.targetFrameRate = 50;
            lowImage.sprite = lowSprite[0];
        }
        ObscuredPrefs.SetBool("ISLOW", isLow);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Applies the saved ISLOW state without changing it, so the frame rate chosen on an earlier
    /// run is restored at Start. lowSprite needs at least two entries.
    /// </summary>
    void LowCreate()
    {
        isLow = ObscuredPrefs.GetBool("ISLOW", false);
        if (isLow == true)
        {
            Application.targetFrameRate = 30;
            lowImage.sprite = lowSprite[1];
        }
        else if (isLow == false)
        {
            Application.targetFrameRate = 50;
            lowImage.sprite = lowSprite[0];
        }
    }
}
