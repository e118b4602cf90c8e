/*
 * Runs the dove shop: it works out each dove's feather and diamond prices, spawns a bought dove,
 * and sizes the shop panel to the doves unlocked so far. Awake walks every dove slot, refreshing
 * its label and raising the shared unlocked count from the saved unlock flags, then shows extra
 * rows. DoveBuyText writes the current feather price into the dovePrice field, and DoveCreate must
 * call it first to read that price back. DoveCreate and DoveCreateDia share one path: check the
 * unlock flag, then capacity, then funds, then charge, save the count, refresh the label and
 * spawn, with a chance of the next tier up.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;

public class DoveBuy : MonoBehaviour
{
    /// <summary>
    /// Looked up by object name in Awake; every price table, counter and UI helper below goes
    /// through it, so this must run after that object exists.
    /// </summary>
    private Prefs PF;
    public GameObject doveBuyPanel;
    private RectTransform doveBuyPanelTr;
    public GameObject[] dove_Panel;
    public Text[] dove_Text;
    public Text[] dove_PriceText;
    public Text[] dove_DiaPriceText;
    public Text coinText;
    /// <summary>
    /// Holds only the most recently spawned dove; every spawn is also added to the shared dove
    /// list.
    /// </summary>
    private GameObject newDove;
    /// <summary>
    /// Written by DoveBuyText and read straight after by DoveCreate, so the two calls must stay in
    /// that order.
    /// </summary>
    private ObscuredLong dovePrice = 0;
    /// <summary>
    /// Used only by DiaReturn to value past diamond purchases; doves share a price in pairs, and
    /// the table covers 60 doves.
    /// </summary>
    private ObscuredInt[] diaPriceBefore = { 10, 10, 20, 20, 30, 30, 40, 40, 50, 50, 60, 60, 70, 70, 80, 80, 90, 90, 100, 100,
                                             110, 110, 120, 120, 130, 130, 140, 140, 150, 150, 160, 160, 170, 170,
                                             180, 180, 190, 190, 200, 200, 210, 210, 220, 220, 230, 230,
                                             240, 240, 250, 250, 260, 260, 270, 270, 280, 280, 290, 290, 300, 300};
    /// <summary>
    /// Current flat diamond price per 0-based dove index, each entry half the matching entry above;
    /// it does not rise with the purchase count.
    /// </summary>
    private ObscuredInt[] diaPrice = { 5, 5, 10, 10, 15, 15, 20, 20, 25, 25, 30, 30, 35, 35, 40, 40, 45, 45, 50, 50,
                                       55, 55, 60, 60, 65, 65, 70, 70, 75, 75, 80, 80, 85, 85, 90, 90, 95, 95, 100, 100, 
                                       105, 105, 110, 110, 115, 115, 120, 120, 125, 125, 130, 130, 135, 135, 140, 140, 145, 145, 150, 150 }; 
    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        doveBuyPanelTr = doveBuyPanel.GetComponent<RectTransform>();
        PF.nowDoveCount = 0;
        // The stored flag with key suffix 11 is copied into the 0-based ability slot 10.
        bool get = PF.isAbility[10] = ObscuredPrefs.GetBool("MUTANTOPEN" + 11);
        for (int i = 0; i < dove_PriceText.Length; i++)
        {
            DoveBuyText(i);
            // Unlock keys are 1-based, so slot i reads key i + 1.
            bool get2 = ObscuredPrefs.GetBool("BOOLDOVE" + (i + 1));
            // Keeps the highest unlocked number, not a count of flags: if only dove 4 is unlocked,
            // nowDoveCount becomes 4.
            if (get2 && PF.nowDoveCount < (i + 1))
            {
                PF.nowDoveCount = (i + 1);
                PF.GPGSChange("GPGSDOVECOUNT", PF.nowDoveCount); //gpgs 기록 
            }
        }
        for (int j = 0; j < PF.nowDoveCount; j++)
        {
            // The first six rows are not in dove_Panel, so row j maps to dove_Panel[j - 6].
            if (j >= 6)
            {
                dove_Panel[j - 6].SetActive(true);
            }
            // Each dove past the 13th adds 200 to the current height; 15 unlocked doves add 400
            // for j = 13 and 14.
            if (j > 12)
            {
                doveBuyPanelTr.sizeDelta = new Vector2(1064, doveBuyPanelTr.sizeDelta.y + 200);
            }
        }
        if (ObscuredPrefs.GetBool("diareturn", true))
        {
            // The flag is cleared and saved before the refund, so the refund runs once even if a
            // later step fails.
            ObscuredPrefs.SetBool("diareturn", false);
            ObscuredPrefs.Save();
            //dove 간단한 다이아 교환
            DiaReturn();
        }
    }
    /// <summary>
    /// i is the 0-based dove index; the result lands in dovePrice and in the three labels for that
    /// row.
    /// </summary>
    public void DoveBuyText(int i)
    {
        int doveBuyCount = ObscuredPrefs.GetInt("DOVEBUYCOUNT" + (i + 1), 0);
        int doveBuyDiaCount = ObscuredPrefs.GetInt("DOVEDIABUYCOUNT" + (i + 1), 0);
        // Price by feather purchases so far, with base b: 0 gives b*100, 1 gives b*150, and after
        // that b*100*n² for index 24 and up, or b*100*(n²/2) with integer division below it; n = 3
        // gives b*400, since 9/2 is 4.
        if (doveBuyCount == 0)
        {
            dovePrice = (long)PF.doveBuyPrice[i] * 100;
        }
        else if (doveBuyCount == 1)
        {
            dovePrice = (long)PF.doveBuyPrice[i] * 15 * 10;
        }
        else if (i >= 24)
        {
            dovePrice = (long)PF.doveBuyPrice[i] * 100 * (doveBuyCount * doveBuyCount);
        }
        else
        {
            dovePrice = (long)PF.doveBuyPrice[i] * 100 * (doveBuyCount * doveBuyCount / 2);
        }
        // The discount is a fraction of the price, truncated toward zero: a price of 1000 with 0.1
        // gives 900.
        float minus = dovePrice * PF.doveBuyMinus;
        dovePrice = dovePrice - (long)minus;
        dove_Text[i].text = "<size=45>" + PF.doveName[i] + " 구매</size>" + "\n" + "구매횟수 : " + doveBuyCount + "회 +" + doveBuyDiaCount + "회";
        dove_PriceText[i].text = PF.StringUnit((long)dovePrice);
        dove_DiaPriceText[i].text = diaPrice[i].ToString("n0");
    }
    /// <summary>
    /// dove is 1-based, while arrays use dove - 1.
    /// </summary>
    public void DoveCreate(int dove)
    {
        float x = Random.Range(-PF.pos.x + 1, PF.pos.x - 1);
        float y = Random.Range(-3.5f, 3.0f);
        // Feathers are read once here, so the later check compares against this snapshot.
        ObscuredLong coin = ObscuredPrefs.GetLong("COIN", 0);
        ObscuredInt doveBuyCount = ObscuredPrefs.GetInt("DOVEBUYCOUNT" + dove, 0);
        DoveBuyText(dove - 1);
        long dovePriceLong = dovePrice;
        // Nothing happens for a locked dove: no message and no charge.
        bool sellCheck = ObscuredPrefs.GetBool("BOOLDOVE" + dove);
        if (sellCheck)
        {
            // Capacity is the saved maximum, 5 by default, plus a shared bonus.
            ObscuredInt dovemax = ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5);
            dovemax += PF.maxCountPlus;
            if (PF.doveCount < dovemax)
            {
                if (coin >= dovePriceLong)
                {
                    PF.CountSubLong("COIN", dovePriceLong);
                    PF.CoinCreate();
                    doveBuyCount += 1;
                    ObscuredPrefs.SetInt("DOVEBUYCOUNT" + dove, doveBuyCount);
                    ObscuredPrefs.Save();
                    // Refreshing after the count is saved shows the next purchase's price.
                    DoveBuyText(dove - 1);
                    // Random.Range with ints excludes the top, giving 0..100, so the chance is
                    // doveBuyUpPercent out of 101. The upgraded dove costs the same and is counted
                    // under its own number; the last tier has none above it.
                    if (Random.Range(0, 101) < PF.doveBuyUpPercent && dove < PF.dovePrefab.Length) //추가 둘기 생성
                    {
                        dove++;
                    }
                    // Uses the possibly raised number, so the upgraded prefab, income slot and
                    // per-type tally all follow the upgrade.
                    newDove = Instantiate(PF.dovePrefab[dove - 1], new Vector2(x, y), Quaternion.identity) as GameObject;
                    PF.doveList.Add(newDove);
                    PF.SecondCoin(true, dove - 1);
                    PF.doveCount++;
                    PF.DoveCountText();
                    PF.CountPlus("DOVE" + dove, 1); //기록을 위한 카운팅  둘기 종류 카운팅
                }
                else
                {
                    PF.WarningPanel("깃털이 부족합니다.");
                    StartCoroutine(PF.CoinFail());
                }
            }
            else
            {
                // The upgrade hint shows only while the capacity item has been bought fewer than
                // 10 times; the failure effect plays either way.
                if (ObscuredPrefs.GetInt("doveMaxCountPRICE", 0) < 10)
                {
                    PF.WarningPanel("둘기 마을이 꽉 찼어요.\n<color=#ff0000>아이템-둘기 최대치 증가</color>를 구매해보세요.");
                }
                StartCoroutine(PF.DoveFail());
            }
        }
    }
    /// <summary>
    /// Same flow as DoveCreate, but it pays the flat diaPrice entry and counts under the diamond
    /// key, which feeds both the label and DiaReturn.
    /// </summary>
    public void DoveCreateDia(int dove)
    {
        float x = Random.Range(-PF.pos.x + 1, PF.pos.x - 1);
        float y = Random.Range(-3.5f, 3.0f);
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        ObscuredInt doveBuyCount = ObscuredPrefs.GetInt("DOVEDIABUYCOUNT" + dove, 0);
        // dovePrice is not used here; this call only refreshes the row's text.
        DoveBuyText(dove - 1);
        bool sellCheck = ObscuredPrefs.GetBool("BOOLDOVE" + dove);
        if (sellCheck)
        {
            ObscuredInt dovemax = ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5);
            dovemax += PF.maxCountPlus;
            if (PF.doveCount < dovemax)
            {
                if (dia >= diaPrice[dove - 1])
                {
                    PF.CountSub("DIA", diaPrice[dove - 1]);
                    PF.DiaCreate();
                    doveBuyCount += 1;
                    ObscuredPrefs.SetInt("DOVEDIABUYCOUNT" + dove, doveBuyCount);
                    ObscuredPrefs.Save();
                    DoveBuyText(dove - 1);
                    if (Random.Range(0, 101) < PF.doveBuyUpPercent && dove < PF.dovePrefab.Length)
                    {
                        dove++;
                    }
                    newDove = Instantiate(PF.dovePrefab[dove - 1], new Vector2(x, y), Quaternion.identity) as GameObject;
                    PF.doveList.Add(newDove);
                    PF.SecondCoin(true, dove - 1);
                    PF.doveCount++;
                    PF.DoveCountText();
                    PF.CountPlus("DOVE" + dove, 1);
                }
                else
                {
                    PF.WarningPanel("다이아가 부족합니다.");
                    StartCoroutine(PF.DiaFail());
                }
            }
            else
            {
                if (ObscuredPrefs.GetInt("doveMaxCountPRICE", 0) < 10)
                {
                    PF.WarningPanel("둘기 마을이 꽉 찼어요.\n<color=#ff0000>아이템-둘기 최대치 증가</color>를 구매해보세요.");
                }
                StartCoroutine(PF.DoveFail());
            }
        }
    }
    /// <summary>
    /// Refunds half the old diamond value of every past diamond purchase: 3 buys of dove 1 at 10
    /// and 2 of dove 3 at 20 give 70, so 35 is credited, with an odd total rounded down. The loop
    /// needs doveBuyPrice to have no more than 60 entries, to match diaPriceBefore.
    /// </summary>
    private void DiaReturn()
    {
        int diaResult = 0;
        for (int i = 1; i <= PF.doveBuyPrice.Length; i++)
        {
            ObscuredInt doveBuyDiaCount = ObscuredPrefs.GetInt("DOVEDIABUYCOUNT" + i, 0);
            diaResult += doveBuyDiaCount * diaPriceBefore[i - 1];
        }
        PF.CountPlus("DIA", diaResult / 2);
        PF.DiaCreate();
    }
    public void DoveBuyPanel(int dove)
    {
        // Unlike Awake, this sets an absolute height: 15 doves give 1565 + 400 = 1965.
        if (PF.nowDoveCount > 13)
        {
            doveBuyPanelTr.sizeDelta = new Vector2(1064, 1565 + 200 * (PF.nowDoveCount - 13));
        }
        for (int j = 0; j < PF.nowDoveCount; j++)
        {
            if (j >= 6)
            {
                dove_Panel[j - 6].SetActive(true);
            }
        }
    }
}
