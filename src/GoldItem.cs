/// <summary>
/// Runs an upgrade shop paid in a saved coin balance (GOLDCOIN), which is earned by trading in
/// doves tagged DOVE60. Each upgrade keeps its level as an integer in ObscuredPrefs. Start reads
/// the saved levels back, pushes three of them onto shared fields of the Prefs component found in
/// Awake, and draws every upgrade label. Each Buy method reads the coin balance fresh from
/// ObscuredPrefs, spends through PF.CountSub, raises its level through PF.CountPlus, then calls
/// LastDoveCount (which also redraws the coin label) and its own Text method. A failed purchase or
/// trade starts a short coroutine that flashes the relevant label red.
/// </summary>
public class GoldItem : UnityEngine.MonoBehaviour {
    public UnityEngine.UI.Text goldCountText;
    /// <summary>
    /// Display copy of the GOLDCOIN balance, set only by GoldCountCreate; the Buy methods declare
    /// their own local of the same name and read the stored balance instead.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt goldCount;

    public UnityEngine.UI.Text lastDoveText;
    /// <summary>
    /// Cached count of DOVE60-tagged doves from the last LastDoveCount call; LastDoveToGold trusts
    /// this cache rather than recounting.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lastDoveCount;

    private void Awake() {
        // Awake runs before Start, so PF is set before Start pushes saved upgrade levels onto it.
        PF = UnityEngine.GameObject.Find("PlayerPrefs").GetComponent<Prefs>();

        lastDoveCount = 0;
    }

    public UnityEngine.UI.Button secondBtn;
    public UnityEngine.UI.Text secondText;
    public UnityEngine.UI.Text secondPriceText;
    /// <summary>
    /// Set by SecondBuyText as the SECONDBUY level times 0.01, so level 25 gives 0.25.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat secondPercent;

    public UnityEngine.UI.Button goldDoubleBtn;
    public UnityEngine.UI.Text goldDoubleText;
    public UnityEngine.UI.Text goldDoublePriceText;

    public UnityEngine.UI.Button diaDoubleBtn;
    public UnityEngine.UI.Text diaDoubleText;
    public UnityEngine.UI.Text diaDoublePriceText;

    public UnityEngine.UI.Button buyPriceSaleBtn;
    public UnityEngine.UI.Text buyPriceSaleText;
    public UnityEngine.UI.Text buyPriceSalePriceText;

    public UnityEngine.UI.Button mimicCooltimeBtn;
    public UnityEngine.UI.Text mimicCooltimeText;
    public UnityEngine.UI.Text mimicCooltimePriceText;

    /// <summary>
    /// Shared game-state component; this class reads and adds to its doveBuyMinus, mimicCoolTime,
    /// hamsterPercent and second fields.
    /// </summary>
    private Prefs PF;

    public UnityEngine.UI.Button hamsterPercentBtn;
    public UnityEngine.UI.Text hamsterPercentText;
    public UnityEngine.UI.Text hamsterPercentPriceText;

    /// <summary>
    /// Price table indexed by the current upgrade level, so level n costs n + 1 coins, from 1 at
    /// level 0 to 20 at level 19. Its length (20) is also the level at which the three priced
    /// upgrades disable their buttons.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] goldPrice = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[]{ 1, 2, 3, 4, 5, 6, 7, 8, 9, 
                                                                             10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 };

    // newColor
    private UnityEngine.Color newColor = new UnityEngine.Color(50f / 255f, 50f / 255f, 50f / 255f);

    private void Start() {
        // 재시작시 등급숫자 체크
        SecondBuyText();
        GoldDoubleBuyText();
        DiaDoubleBuyText();
        // 구매가 할인
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt buyPriceSale = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDPRICE_BUYPRICESALE", 0);
        // Saved level converted to a fraction, e.g. level 5 gives 0.05. It is added to whatever
        // base doveBuyMinus holds, so running this again would apply the discount twice.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat buyPriceSaleFloat = (float)buyPriceSale * 0.01f;
        PF.doveBuyMinus += (float)buyPriceSaleFloat;
        // Redraws every dove's price so the restored discount shows at once.
        for(int i=0; i<PF.dovePrefab.Length; i++) {
            PF.DB.DoveBuyText(i);
        }

        // 다이아상자 쿨타임
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt roomCooltime = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDPRICE_MIMICCOOLTIME", 0);
        // The saved level is added in whole units on top of the base cooldown value;
        // HamsterPercent below follows the same pattern.
        PF.mimicCoolTime += roomCooltime;

        // 햄스터 매직 확률 증가
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt hamsterMagicPercent = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDPRICE_HAMSTERPERCENT", 0);
        PF.hamsterPercent += hamsterMagicPercent;

        BuyPriceSaleText();
        MimicCooltimeText();
        HamsterPercentText();
    }

    /// <summary>
    /// Reloads the balance from storage and shows it; reached through LastDoveCount after every
    /// purchase or trade.
    /// </summary>
    private void GoldCountCreate() {
        // 깃털
        goldCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDCOIN", 0);
        goldCountText.text = goldCount.ToString();
    }

    public void LastDoveCount() {
        lastDoveCount = 0;
        // Counts only objects tagged exactly DOVE60; the result goes into the cached field and the
        // label.
        foreach (UnityEngine.GameObject dove in PF.doveList) {
            if (dove.tag == "DOVE60") {
                lastDoveCount++;
            }
        }
        lastDoveText.text = "교환가능한 최종둘기 수 : " + lastDoveCount;

        // 깃털 텍스트 생성
        GoldCountCreate();
    }

    /// <summary>
    /// Converts one DOVE60 dove into coins per call. It always grants 1 coin and, on a successful
    /// roll, 1 more, with GPGSGOLD credited by the same amount.
    /// </summary>
    public void LastDoveToGold() {
        // 최종둘기 0보다 작으면 실패 표시
        if (lastDoveCount <= 0) {
            StartCoroutine(LastDoveFail());
            return;
        }

        // 확률
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt goldDoublePercent = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLD_DOUBLE_BUY", 0);

        // 둘기리스트에서 60둘기를 찾는다.
        foreach (UnityEngine.GameObject dove in PF.doveList) {
            if (dove.tag == "DOVE60") {
                // Random.Range with ints excludes the upper bound, so the roll is 1 to 100. At
                // GOLD_DOUBLE_BUY 30, rolls 1 to 30 win (30%); at 0 it never wins, and at 100 or
                // more it always wins.
                if (UnityEngine.Random.Range(1, 101) <= goldDoublePercent) {
                    // 확률에 걸리면 깃털 +1 추가
                    PF.CountPlus("GOLDCOIN", 1);
                    PF.CountPlus("GPGSGOLD", 1);
                }

                // 마지막 60둘기를 둘기와 리스트에서 삭제
                PF.DM.RemoveDove(dove);
                // 초당 획득량에서 60둘기 만큼 제거함.
                PF.second -= (long)PF.doveBuyPrice[PF.doveBuyPrice.Length - 1];
                // 수 감소에 따른 초당 획득량 만들기
                PF.SecondText();

                // 60둘기를 깃털로 교환
                PF.CountPlus("GOLDCOIN", 1);
                PF.CountPlus("GPGSGOLD", 1);

                // 최종둘기 수 텍스트 생성
                LastDoveCount();
                PF.DoveCountText();
                // Stops after the first match, so only one dove is converted per call.
                break;
            }
        }
    }

    /// <summary>
    /// Costs a flat 1 coin at every level. The level rises until SecondBuyText disables the button
    /// at 100.
    /// </summary>
    public void SecondBuyBtn() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt goldCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDCOIN", 0);
        // 골드 갯수가 1 이상이면
        if (goldCount >= 1) {
            // 현재깃털의 갯수가 1감소
            PF.CountSub("GOLDCOIN", 1);
            // 초당 획득량 1%증가
            PF.CountPlus("SECONDBUY", 1);
            // 교환가능한 최종둘기 수 갱신
            LastDoveCount();
            // 등급숫자 체크
            SecondBuyText();
            // 초당
            PF.SecondText();
            PF.SM.BuyBTN();
        } else {
            StartCoroutine(GoldCountFail());
        }
    }

    public void SecondBuyText() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt second = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SECONDBUY", 0);
        // Level 100 maps to 1.0; the label shows the raw level as a percent.
        secondPercent = (int)second * 0.01f;
        // At 100 or above, the button is disabled and the price label is switched to the max-level
        // text. Below that, the price label is not written here.
        if (second >= 100) {
            secondBtn.interactable = false;
            secondText.text = "<size=45>초당 획득 깃털 증가</size>\n" + second + " % \n" + "초당 획득 깃털이 증가한다.";
            secondPriceText.text = "최고레벨";
        } else {
            secondText.text = "<size=45>초당 획득 깃털 증가</size>\n" + second + " % -> " + (second + 1) + " % \n" + "초당 획득 깃털이 증가한다.";
        }
    }

    /// <summary>
    /// Same flat 1-coin purchase as SecondBuyBtn. The level it raises is the roll threshold that
    /// LastDoveToGold reads.
    /// </summary>
    public void GoldDoubleBuyBtn() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt goldCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDCOIN", 0);
        // 골드 갯수가 1 이상이면
        if (goldCount >= 1) {
            // 현재깃털의 갯수가 1감소
            PF.CountSub("GOLDCOIN", 1);
            // 황금깃털 2개 획득 확률 1%증가
            PF.CountPlus("GOLD_DOUBLE_BUY", 1);
            // 교환가능한 최종둘기 수 갱신
            LastDoveCount();
            // 등급숫자 체크
            GoldDoubleBuyText();

            PF.SM.BuyBTN();
        } else {
            StartCoroutine(GoldCountFail());
        }
    }

    public void GoldDoubleBuyText() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt goldBuy = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLD_DOUBLE_BUY", 0);
        // Same cap of 100 as SecondBuyText.
        if (goldBuy >= 100) {
            goldDoubleBtn.interactable = false;
            goldDoubleText.text = "<size=45>황금깃털 획득량 증가</size>\n" + goldBuy + " % \n" + "즉시교환시 " + goldBuy + "%확률로 2개 획득.";
            goldDoublePriceText.text = "최고레벨";
        } else {
            goldDoubleText.text = "<size=45>황금깃털 획득량 증가</size>\n" + goldBuy + " % -> " + (goldBuy + 1) + " % \n" + "즉시교환시 " + goldBuy + "%확률로 2개 획득.";
        }
    }

    /// <summary>
    /// Flat 1-coin purchase that raises DIA_DOUBLE_BUY. That value is read by code outside this
    /// class.
    /// </summary>
    public void DiaDoubleBuyBtn() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt goldCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDCOIN", 0);
        // 골드 갯수가 1 이상이면
        if (goldCount >= 1) {
            // 현재깃털의 갯수가 1감소
            PF.CountSub("GOLDCOIN", 1);
            // 다이아 2배 획득 확률 1%증가
            PF.CountPlus("DIA_DOUBLE_BUY", 1);
            // 교환가능한 최종둘기 수 갱신
            LastDoveCount();
            // 등급숫자 체크
            DiaDoubleBuyText();

            PF.SM.BuyBTN();
        } else {
            StartCoroutine(GoldCountFail());
        }
    }

    public void DiaDoubleBuyText() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt diaBuy = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DIA_DOUBLE_BUY", 0);
        // Capped at 100 like the other percentage upgrades.
        if (diaBuy >= 100) {
            diaDoubleBtn.interactable = false;
            diaDoubleText.text = "<size=45>다이아 획득량 증가</size>\n" + diaBuy + " % \n" + "다이아상자,알,광고시청시 " + diaBuy + "%확률로 2배 획득.";
            diaDoublePriceText.text = "최고레벨";
        } else {
            diaDoubleText.text = "<size=45>다이아 획득량 증가</size>\n" + diaBuy + " % -> " + (diaBuy + 1) + " % \n" + "다이아상자,알,광고시청시 " + diaBuy + "%확률로 2배 획득.";
        }
    }

    /// <summary>
    /// Price comes from goldPrice at the current saved level. At level 3 it costs 4 coins and moves
    /// the level to 4.
    /// </summary>
    public void BuyPriceSaleBtn() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt goldCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDCOIN", 0);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt buyPriceSale = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDPRICE_BUYPRICESALE", 0);
        // 골드 갯수가 해당 가격보다 이상일 시
        if (goldCount >= goldPrice[buyPriceSale]) {
            // 돈 감소
            PF.CountSub("GOLDCOIN", goldPrice[buyPriceSale]);
            PF.CountPlus("GOLDPRICE_BUYPRICESALE", 1);
            // 둘기구매 할인 0.01씩 증가
            PF.doveBuyMinus += 0.01f;
            // Rounds to two decimals because repeated 0.01 float additions can drift, for example
            // to 0.0800001.
            PF.doveBuyMinus = (float)System.Math.Round(PF.doveBuyMinus, 2);

            // Each dove's price label is recomputed so the new discount shows immediately.
            for (int i = 0; i < PF.dovePrefab.Length; i++) {
                // i번 둘기의 가격 변경하기
                PF.DB.DoveBuyText(i);
            }

            LastDoveCount();
            BuyPriceSaleText();
            PF.SM.BuyBTN();
        } else {
            StartCoroutine(GoldCountFail());
        }
    }

    public void BuyPriceSaleText() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt buyPriceSale = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDPRICE_BUYPRICESALE", 0);
        // Once the level reaches 20, the button is disabled and the max-level label is shown.
        // Otherwise the label shows the next price, goldPrice[level].
        if (buyPriceSale >= goldPrice.Length) {
            buyPriceSaleBtn.interactable = false;
            buyPriceSaleText.text = "<size=45>둘기구매 가격 할인</size>" + "\n" + buyPriceSale + " % \n" +
                "현재 할인율( " + (PF.doveBuyMinus * 100f) + "%)";
            buyPriceSalePriceText.text = "최고레벨";
        } else {
            buyPriceSaleText.text = "<size=45>둘기구매 가격 할인</size>" + "\n" + buyPriceSale + " % -> " + (buyPriceSale + 1) + " % \n" +
                "현재 할인율( " + (PF.doveBuyMinus * 100f) + "%)";
            buyPriceSalePriceText.text = goldPrice[buyPriceSale].ToString();
        }
    }

    /// <summary>
    /// Priced like BuyPriceSaleBtn. PF.mimicCoolTime is bumped alongside the saved level so the
    /// live value matches what Start would rebuild on the next launch.
    /// </summary>
    public void MimicCooltimeBtn() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt goldCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDCOIN", 0);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mimicCooltime = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDPRICE_MIMICCOOLTIME", 0);
        // 골드 갯수가 해당 가격보다 이상일 시
        if (goldCount >= goldPrice[mimicCooltime]) {
            // 돈 감소
            PF.CountSub("GOLDCOIN", goldPrice[mimicCooltime]);

            PF.CountPlus("GOLDPRICE_MIMICCOOLTIME", 1);
            PF.mimicCoolTime++;

            LastDoveCount();
            MimicCooltimeText();
            PF.SM.BuyBTN();
        } else {
            StartCoroutine(GoldCountFail());
        }
    }

    public void MimicCooltimeText() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mimicCooltime = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDPRICE_MIMICCOOLTIME", 0);
        // Same length-based cap as BuyPriceSaleText; the level is shown in seconds.
        if (mimicCooltime >= goldPrice.Length) {
            mimicCooltimeBtn.interactable = false;
            mimicCooltimeText.text = "<size=45>다이아 상자 쿨타임 감소</size>" + "\n" + mimicCooltime + "초 \n" +
                "더 빠르게 다이아 상자가 열립니다.";
            mimicCooltimePriceText.text = "최고레벨";
        } else {
            mimicCooltimeText.text = "<size=45>다이아 상자 쿨타임 감소</size>" + "\n" + mimicCooltime + "초 -> " + (mimicCooltime + 1) + "초 \n" +
                "더 빠르게 다이아 상자가 열립니다.";
            mimicCooltimePriceText.text = goldPrice[mimicCooltime].ToString();
        }
    }

    /// <summary>
    /// Same pricing pattern as MimicCooltimeBtn, keeping PF.hamsterPercent in step with the saved
    /// level.
    /// </summary>
    public void HamsterPercentBtn() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt goldCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDCOIN", 0);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt hamsterPercent = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDPRICE_HAMSTERPERCENT", 0);
        // 골드 갯수가 해당 가격보다 이상일 시
        if (goldCount >= goldPrice[hamsterPercent]) {
            // 돈 감소
            PF.CountSub("GOLDCOIN", goldPrice[hamsterPercent]);

            PF.CountPlus("GOLDPRICE_HAMSTERPERCENT", 1);
            PF.hamsterPercent++;

            LastDoveCount();
            HamsterPercentText();
            PF.SM.BuyBTN();
        } else {
            StartCoroutine(GoldCountFail());
        }
    }

    public void HamsterPercentText() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt hamsterPercent = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GOLDPRICE_HAMSTERPERCENT", 0);
        // Caps at goldPrice.Length, i.e. 20 levels, like the other priced upgrades.
        if (hamsterPercent >= goldPrice.Length) {
            hamsterPercentBtn.interactable = false;
            hamsterPercentText.text = "<size=45>햄스터 매직 확률 증가</size>" + "\n" + hamsterPercent + "% \n" +
                "더 자주 햄스터매직이 발동됩니다.";
            hamsterPercentPriceText.text = "최고레벨";
        } else {
            hamsterPercentText.text = "<size=45>햄스터 매직 확률 증가</size>" + "\n" + hamsterPercent + "% -> " + (hamsterPercent + 1) + "% \n" +
                "더 자주 햄스터매직이 발동됩니다.";
            hamsterPercentPriceText.text = goldPrice[hamsterPercent].ToString();
        }
    }

    /// <summary>
    /// Flashes red twice at 0.1-second steps, about 0.3 seconds in all. It ends on newColor (dark
    /// gray 50/255) rather than restoring the label's previous color.
    /// </summary>
    public System.Collections.IEnumerator LastDoveFail() {
        lastDoveText.color = UnityEngine.Color.red;
        yield return new UnityEngine.WaitForSeconds(0.1f);
        lastDoveText.color = newColor;
        yield return new UnityEngine.WaitForSeconds(0.1f);
        lastDoveText.color = UnityEngine.Color.red;
        yield return new UnityEngine.WaitForSeconds(0.1f);
        lastDoveText.color = newColor;
    }

    /// <summary>
    /// Same flash pattern as LastDoveFail, applied to the coin label after a purchase the balance
    /// cannot cover.
    /// </summary>
    public System.Collections.IEnumerator GoldCountFail() {
        goldCountText.color = UnityEngine.Color.red;
        yield return new UnityEngine.WaitForSeconds(0.1f);
        goldCountText.color = newColor;
        yield return new UnityEngine.WaitForSeconds(0.1f);
        goldCountText.color = UnityEngine.Color.red;
        yield return new UnityEngine.WaitForSeconds(0.1f);
        goldCountText.color = newColor;
    }
}
