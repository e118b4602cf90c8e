/*
 * Runs an in-game shop: each upgrade is bought with coins ("COIN") or diamonds ("DIA"), and its
 * level, the resulting value and its purchase count are kept in ObscuredPrefs. Each item has a
 * public purchase method for its button and a private text method that redraws that button's
 * label, price and enabled state from the stored level. Purchases and text refreshes run in that
 * order, so the UI always reflects the saved values. Three timed effects (cupid, beaver, mimic)
 * run on repeating coroutines or Invoke chains. These read the item's level again on every cycle,
 * so a purchase takes effect on the next cycle. Shared game state and the coin and diamond helpers
 * live on the Prefs component PF.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
public class Item : MonoBehaviour
{
    /// <summary>
    /// Each entry's name plus "PRICE" is the storage key for how many times that item has been
    /// bought (e.g. mimic gives "mimicPRICE"), so renaming an entry loses saved progress for it.
    /// </summary>
    public enum ItemName
    {
        doveMaxCount, eatSpeed, foodFull, foodTime, foodUpgrade, foodMaxCount, magic, cupid, beaver, mimic, foodAuto
    }

    /// <summary>
    /// Indexed by ItemName order (0 doveMaxCount, 1 eatSpeed, 3 foodTime … 10 foodAuto); index 2 is
    /// never read by this class.
    /// </summary>
    [SerializeField]
    public Button[] itemBtn;
    public Text[] itemText;
    public Text[] itemPriceText;
    /// <summary>
    /// Every image here shows the same sprite, foodArr[FOODCHANGECOUNT - 1], so foodArr needs at
    /// least as many sprites as the highest FOODUPGRADE value.
    /// </summary>
    [SerializeField]
    public Image[] foodUpgradeImg;
    public Sprite[] foodArr;
    public Image cupidImage;

    /// <summary>
    /// Cupid visuals: rabbit appears once cupid is bought; idle and attack are swapped for two
    /// seconds each time an auto-merge fires.
    /// </summary>
    public GameObject rabbit, rabbitIdle, rabbitAttack;

    public GameObject mimicActive;
    public Animator mimicAni;
    /// <summary>
    /// Diamond icon that MimicGetDia flies to diaPos; DiaActive returns it to dia1stPos and hides
    /// it.
    /// </summary>
    public Image dia;
    public Transform diaPos;
    /// <summary>
    /// Captured in Start, after Awake, as the home position the diamond is reset to after each
    /// tween.
    /// </summary>
    Vector3 dia1stPos;

    /// <summary>
    /// Shown from the first beaver purchase on; lightActive is lit only while a beaver time is
    /// running.
    /// </summary>
    public GameObject beaverActive, lightActive;
    public Animator beaverAni;
    public GameObject beaverTimeText;

    public GameObject hamsterIdle, hamsterJump;
    public GameObject moveOnOffBtn;
    public Button moveOnOffItemBtn;
    public Text moveOnOffText;

    public GameObject plusOnOffBtn;
    public Button plusOnOffItemBtn;
    public Text plusOnOffText;

    public GameObject foodAutoActive;

    public Button foodUp2Btn;
    public Text foodUp2Text;
    public Text foodUp2PriceText;
    public Image foodUp2OnOffBtn;
    /// <summary>
    /// Scene color of the toggle, stored in Awake before any gray tint so FoodUpgrade2_OnOff can
    /// restore it.
    /// </summary>
    private Color foodUp2OnOffBtnColor;
    public Text foodUp2OnOffText;
    /// <summary>
    /// In-memory copy of "FOODUPGRADE2_ONOFF"; every toggle writes it back at once.
    /// </summary>
    private ObscuredBool isFoodUpgrade2OnOff;

    Prefs PF;

    /// <summary>
    /// Cost tables: entry i is the price of the next purchase after i purchases, and reaching index
    /// == Length means the item is maxed.
    /// </summary>
    ObscuredLong[] priceDoveCount =
        { 160, 320, 480, 640, 960, 1440, 2080, 3040, 4480, 6560, 9600, 14080, 20640,
        30240, 44320, 64960, 95200, 139520, 204480, 299680, 439200, 643680,
        943360, 1382560, 2026240, 2969600, 4352160, 6378400, 9348000, 13700160,
        20078560, 29426560, 43126720, 63205280, 92631840};  
    ObscuredLong[] priceEatSpeed =
        { 100, 300, 480, 936, 1699, 3162, 5833, 10795, 19954, 36899, 68225, 126150, 233250, 431280, 797437, 1474462, 2726280, 5040892, 9320607, 17233799 };
    ObscuredLong[] priceFoodTime =
        { 100, 300, 400, 700, 1100, 1900, 3000, 4900, 7900, 12800, 20700, 33500, 54200, 87700, 141900, 229600, 371500, 601100, 972600, 1573700, 2546300, 4120000, 6666300, 10786300, 17452600 };
    ObscuredLong[] priceFoodUpgrade =
        { 1200, 3800, 12000, 37800, 119000, 374600, 1179200, 3712000, 11685000, 36783200,
        95636320 };
    ObscuredLong[] priceFoodMaxCount =
       { 500, 1200, 2380, 5012, 10348, 21505, 44595, 92540, 191990, 398344, 826469, 1714739, 3557692,
       7381404, 15314735, 31774595, 65925062, 136779520, 283786416, 588792312 };
    ObscuredInt[] priceMagic =
        { 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200 };
    ObscuredInt[] priceCupid =
        { 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200 };
    ObscuredInt[] priceBeaver =
        { 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200 };
    ObscuredInt[] priceMimic =
        { 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200 };
    ObscuredInt[] priceFoodAuto =
        { 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200 };

    /// <summary>
    /// Value tables hold one entry more than their price tables: entry i is the effect after i
    /// purchases, so after the last purchase arr[Length of price table] is still valid.
    /// </summary>
    ObscuredInt[] arrDoveCount =
        { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
        21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36,
        37, 38, 39, 40 };
    /// <summary>
    /// Seconds between pecks, dropping 0.1 per level from 3.0 to 1.0; entry 0 matches the default
    /// read in EatSpeedText.
    /// </summary>
    ObscuredFloat[] arrEatSpeed =
        { 3, 2.9f, 2.8f, 2.7f, 2.6f, 2.5f, 2.4f, 2.3f, 2.2f, 2.1f, 2.0f, 1.9f, 1.8f, 1.7f, 1.6f, 1.5f, 1.4f, 1.3f, 1.2f, 1.1f, 1.0f }; 
    /// <summary>
    /// Food spawn interval, dropping 0.2 s per level from 7 to 1; entry 0 matches FoodTimeText's
    /// default.
    /// </summary>
    ObscuredFloat[] arrFoodTime =
        { 7, 6.8f, 6.6f, 6.4f, 6.2f, 6, 5.8f, 5.6f, 5.4f, 5.2f, 5, 4.8f, 4.6f, 4.4f, 4.2f, 4, 3.8f, 3.6f, 3.4f, 3.2f, 3, 2.8f, 2.6f, 2.4f, 2.2f, 2, 1.8f, 1.6f, 1.4f, 1.2f, 1 };
    ObscuredInt[] arrFoodUpgrade =
        { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
    ObscuredInt[] arrFoodMaxCount =
        { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25 };
    /// <summary>
    /// Entries 0 and 1 are equal, so the first purchase unlocks the effect at 10% and later levels
    /// add 2 points each.
    /// </summary>
    ObscuredInt[] arrMagic =
        { 10, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30, 32, 34, 36, 38, 40 };
    /// <summary>
    /// As with arrMagic, the first purchase only unlocks the 30 s interval; each later level takes
    /// one second off.
    /// </summary>
    ObscuredInt[] arrCupid =
        { 30, 30, 29, 28, 27, 26, 25, 24, 23, 22, 21, 20, 19, 18, 17, 16, 15 };
    ObscuredInt[] arrBeaver =
        { 200, 200, 190, 180, 170, 160, 150, 140, 130, 120, 110, 100, 90, 80, 70, 60, 50 };
    ObscuredInt[] arrMimic =
        { 300, 300, 290, 280, 270, 260, 250, 240, 230, 220, 210, 200, 190, 180, 170, 160, 150 };
    ObscuredFloat[] arrFoodAuto =
        { 30, 30, 29, 28, 27, 26, 25, 24, 23, 22, 21, 20, 19, 18, 17, 16, 15 };

    /// <summary>
    /// Loads the tables, redraws every shop button and starts the timed effects; each text method
    /// here needs PF, so the lookup must come first.
    /// </summary>
    private void Awake()
    {
        // Requires a scene object named "PlayerPrefs" carrying Prefs; every method in this class
        // goes through PF.
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        // Replaces the field-initialized tables with longer ones (46 food-upgrade prices, 47
        // levels), and these are the tables every method reads after Awake.
        priceFoodUpgrade = new ObscuredLong[]
        { 1200, 3800, 12000, 37800, 119000, 374600, 1179200, 3712000, 11685000, 36783200,
        95636320, 248654432, 646501523, 1680903960, 4370350297, 11362910772,
        18180657235, 29089051576, 46542482521, 65159475530, 91223265742, 127712572040,
        178797600856, 250316641198, 350443297677, 490620616748, 686868863447,
        961616408826, 999999999999, 999999999999, 999999999999, 999999999999,
        999999999999, 999999999999, 999999999999, 999999999999, 999999999999,
        999999999999, 999999999999, 999999999999, 999999999999, 1299999999998,
        1689999999997, 2196999999996, 2856099999994, 3712929999992 };

        arrFoodUpgrade = new ObscuredInt[]
        { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22,
        23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47 };
        priceDoveCount =
        new ObscuredLong[]{ 160, 320, 480, 640, 960, 1440, 2080, 3040, 4480, 6560, 9600, 14080, 20640,
        30240, 44320, 64960, 95200, 139520, 204480, 299680, 439200, 643680,
        943360, 1382560, 2026240, 2969600, 4352160, 6378400, 9348000, 13700160,
        20078560, 29426560, 43126720, 63205280, 92631840, 135758560, 198963840 };

        arrDoveCount =
        new ObscuredInt[]{ 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
        21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36,
        37, 38, 39, 40, 41, 42 };
        priceFoodMaxCount =
        new ObscuredLong[]{ 500, 1200, 2380, 5012, 10348, 21505, 44595, 92540, 191990, 398344, 826469, 1714739, 3557692,
        7381404, 15314735, 31774595, 65925062, 136779520, 283786416, 588792312 };

        arrFoodMaxCount =
        new ObscuredInt[]{ 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25 };

        arrFoodAuto =
        new ObscuredFloat[]{ 30, 30, 29, 28, 27, 26, 25, 24, 23, 22, 21, 20, 19, 18, 17, 16, 15 };

        // Rebuilds every button from saved levels so maxed items start disabled and bought effects
        // start visible.
        DoveMaxCountText();
        EatSpeedText();
        FoodTimeText();
        FoodUpgradeText();
        FoodMaxCountText();
        MagicText();
        CupidText();
        BeaverText();
        MimicText();
        MoveOnOffText();
        PlusOnOffText();
        FoodAutoText();
        FoodUpgrade2Text();
        // Both coroutines loop forever and also run at level 0, where they only tick the
        // countdowns; MimicCreate schedules nothing until a mimic is owned.
        StartCoroutine(DoveCupid());
        StartCoroutine(BeaverCoroutine());
        MimicCreate();
        
        // Color must be saved before the OFF branch can gray it, or turning the toggle back on
        // would restore gray.
        foodUp2OnOffBtnColor = foodUp2OnOffBtn.color;
        isFoodUpgrade2OnOff = ObscuredPrefs.GetBool("FOODUPGRADE2_ONOFF", true);
        if (!isFoodUpgrade2OnOff)
        {
            foodUp2OnOffBtn.color = Color.gray;
            foodUp2OnOffText.text = "O F F";
        }
    }

    void Start()
    {
        dia1stPos = dia.transform.position;
    }

    /// <summary>
    /// Coin purchase of the next max-count level, e.g. at level 0 it costs 160 coins and stores
    /// DOVEMAXCOUNT = arrDoveCount[1] = 6, then saves level 1. The index is not bounds-checked
    /// here; DoveMaxCountText disables the button once the level reaches the end of the table.
    /// </summary>
    public void DoveMaxCount()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.doveMaxCount + "PRICE", 0);
        ObscuredLong money = ObscuredPrefs.GetLong("COIN", 0);
        if (money >= priceDoveCount[price])
        {
            PF.CountSubLong("COIN", priceDoveCount[price]);
            PF.CoinCreate();
            price++;
            // The value is read after the increment, so it is the new level's value, not the
            // current one.
            ObscuredPrefs.SetInt("DOVEMAXCOUNT", arrDoveCount[price]);
            ObscuredPrefs.SetInt(ItemName.doveMaxCount + "PRICE", price);
            ObscuredPrefs.Save();
            DoveMaxCountText();
            PF.DoveCountText();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("깃털이 부족합니다.");
            StartCoroutine(PF.CoinFail());
        }
    }

    /// <summary>
    /// At level i with i below the table length, shows the current count, the preview
    /// arrDoveCount[i + 1] and the price of purchase i + 1; at the end it shows the max-level label
    /// and disables the button.
    /// </summary>
    private void DoveMaxCountText()
    {
        ObscuredInt doveMaxCount = ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5);
        ObscuredInt doveMaxCountPrice = ObscuredPrefs.GetInt(ItemName.doveMaxCount + "PRICE", 0);
        if(doveMaxCountPrice >= priceDoveCount.Length)
        {
            itemBtn[0].interactable = false;
            itemText[0].text = "<size=45>둘기 최대치 증가</size>\n" + doveMaxCount + "\n최대 개체 수가 증가한다.";
            itemPriceText[0].text = "최고레벨";
        }
        else
        {
            itemText[0].text = "<size=45>둘기 최대치 증가</size>\n" + doveMaxCount + " -> " + arrDoveCount[doveMaxCountPrice + 1] + "\n최대 개체 수가 증가한다.";
            itemPriceText[0].text = PF.StringUnit(priceDoveCount[doveMaxCountPrice]);
        }
    }

    /// <summary>
    /// Same flow as DoveMaxCount with the peck-interval tables; EatSpeedText afterwards copies the
    /// new EATSPEED into PF.eatSpeed unless a beaver time is running.
    /// </summary>
    public void EatSpeed()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.eatSpeed + "PRICE", 0);
        ObscuredLong money = ObscuredPrefs.GetLong("COIN", 0);
        if (money >= priceEatSpeed[price])
        {
            PF.CountSubLong("COIN", priceEatSpeed[price]);
            PF.CoinCreate();
            price++;
            ObscuredPrefs.SetFloat("EATSPEED", arrEatSpeed[price]);
            ObscuredPrefs.SetInt(ItemName.eatSpeed + "PRICE", price);
            ObscuredPrefs.Save();
            PF.SecondText();
            EatSpeedText();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("깃털이 부족합니다.");
            StartCoroutine(PF.CoinFail());
        }
    }

    private void EatSpeedText()
    {
        // This also loads the stored speed into PF.eatSpeed, so the game uses the saved value from
        // the start; during beaver time the boosted speed stays until the event ends. The default
        // of 3 matches arrEatSpeed[0].
        if (!PF.beaverHamster)
        {
            PF.eatSpeed = ObscuredPrefs.GetFloat("EATSPEED", 3);
        }
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.eatSpeed + "PRICE", 0);
        if(price >= priceEatSpeed.Length)
        {
            itemBtn[1].interactable = false;
            itemText[1].text = "<size=45>쪼는 시간 감소</size>\n" + PF.eatSpeed.ToString("0.0")
                + "초\n더 자주 쪼아댄다.";
            itemPriceText[1].text = "최고레벨";
        }
        else
        {
            itemText[1].text = "<size=45>쪼는 시간 감소</size>\n" + PF.eatSpeed.ToString("0.0") + "초 -> " +
                arrEatSpeed[price + 1].ToString("0.0") + "초\n더 자주 쪼아댄다.";
            itemPriceText[1].text = PF.StringUnit(priceEatSpeed[price]);
        }
    }

    /// <summary>
    /// Spends one diamond to fill stored food to FOODMAXCOUNT; when food is already full nothing is
    /// charged and no warning appears.
    /// </summary>
    public void FoodFull()
    {
        ObscuredInt foodCount = ObscuredPrefs.GetInt("FOODCOUNT", 0);
        ObscuredInt max = ObscuredPrefs.GetInt("FOODMAXCOUNT", 5);
        // This local int shadows the dia Image field inside this method; the same applies in the
        // other diamond purchases below.
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        if(dia >= 1)
        {
            if(foodCount < max)
            {
                PF.CountSub("DIA", 1);
                ObscuredPrefs.SetInt("FOODCOUNT", max);
                ObscuredPrefs.Save();
                PF.FoodCreate();
                PF.DiaCreate();
                PF.FD.FoodReset();
                PF.SM.BuyBTN();
            }
        }
        else
        {
            PF.WarningPanel("다이아가 부족합니다.");
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Coin purchase of a shorter food spawn interval; FoodReset runs after saving so the food
    /// timer picks up the new FOODTIME.
    /// </summary>
    public void FoodCreateTime()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.foodTime + "PRICE", 0);
        ObscuredLong money = ObscuredPrefs.GetLong("COIN", 0);
        if (money >= priceFoodTime[price])
        {
            PF.CountSubLong("COIN", priceFoodTime[price]);
            PF.CoinCreate();
            price++;
            ObscuredPrefs.SetFloat("FOODTIME", arrFoodTime[price]);
            ObscuredPrefs.SetInt(ItemName.foodTime + "PRICE", price);
            ObscuredPrefs.Save();
            FoodTimeText();
            PF.FD.FoodReset();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("깃털이 부족합니다.");
            StartCoroutine(PF.CoinFail());
        }
    }

    private void FoodTimeText()
    {
        ObscuredFloat foodTime = ObscuredPrefs.GetFloat("FOODTIME", 7);
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.foodTime + "PRICE", 0);
        if (price >= priceFoodTime.Length)
        {
            itemBtn[3].interactable = false;
            itemText[3].text = "<size=45>먹이 생성 시간 감소</size>\n" + foodTime.ToString("0.0") +
                "초\n더 빠르게 먹이가 생성된다.";
            itemPriceText[3].text = "최고레벨";
        }
        else
        {
            itemText[3].text = "<size=45>먹이 생성 시간 감소</size>\n" + foodTime.ToString("0.0") + "초-> " +
                arrFoodTime[price + 1].ToString("0.0") + "초\n더 빠르게 먹이가 생성된다.";
            itemPriceText[3].text = PF.StringUnit(priceFoodTime[price]);
        }
    }

    /// <summary>
    /// Coin purchase of the next food tier, and the displayed food also jumps to that newest tier.
    /// </summary>
    public void FoodUpgrade()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.foodUpgrade + "PRICE", 0);
        ObscuredLong money = ObscuredPrefs.GetLong("COIN", 0);
        if (money >= priceFoodUpgrade[price])
        {
            PF.CountSubLong("COIN", priceFoodUpgrade[price]);
            PF.CoinCreate();
            price++;
            ObscuredPrefs.SetInt("FOODUPGRADE", arrFoodUpgrade[price]);
            ObscuredPrefs.SetInt(ItemName.foodUpgrade + "PRICE", price);
            // Reads FOODUPGRADE back after it was set above, so these two writes must stay in this
            // order.
            ObscuredPrefs.SetInt("FOODCHANGECOUNT", ObscuredPrefs.GetInt("FOODUPGRADE", 1));
            ObscuredPrefs.Save();
            FoodUpgradeText();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("깃털이 부족합니다.");
            StartCoroutine(PF.CoinFail());
        }
    }

    /// <summary>
    /// Draws the selected food sprite, then the upgrade label; FOODCHANGECOUNT defaults to the
    /// unlocked tier when it was never set.
    /// </summary>
    private void FoodUpgradeText()
    {
        ObscuredInt foodUpgrade = ObscuredPrefs.GetInt("FOODUPGRADE", 1);
        ObscuredInt foodChange = ObscuredPrefs.GetInt("FOODCHANGECOUNT", foodUpgrade);
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.foodUpgrade + "PRICE", 0);
        for (int i = 0; i < foodUpgradeImg.Length; i++)
        {
            foodUpgradeImg[i].sprite = foodArr[foodChange - 1];
        }
        if (price >= priceFoodUpgrade.Length)
        {
            itemBtn[4].interactable = false;
            itemText[4].text = "<size=45>먹이 업그레이드</size>\n" + foodUpgrade + "\n더 좋은 비둘기가 나타난다";
            itemPriceText[4].text = "최고레벨";
        }
        else
        {
            itemText[4].text = "<size=45>먹이 업그레이드</size>\n" + foodUpgrade + " -> " +
                arrFoodUpgrade[price + 1] + "\n더 좋은 비둘기가 나타난다";
            itemPriceText[4].text = PF.StringUnit(priceFoodUpgrade[price]);
            // Only refreshes the second upgrade while this one is not maxed, because a new tier
            // can unlock or change its state.
            FoodUpgrade2Text();
        }
    }

    /// <summary>
    /// Cycles the displayed food through tiers 1..FOODUPGRADE with wraparound, e.g. with tier 3
    /// unlocked, forward from 3 gives 1 and back from 1 gives 3; the choice is saved at once.
    /// </summary>
    public void FoodChange(bool arrow)
    {
        ObscuredInt foodUpgrade = ObscuredPrefs.GetInt("FOODUPGRADE", 1);
        ObscuredInt foodChange = ObscuredPrefs.GetInt("FOODCHANGECOUNT", foodUpgrade);
        if (arrow)
        {
            if (foodChange == foodUpgrade)
            {
                foodChange = 1;
            }
            else
            {
                foodChange++;
            }
        }
        else if (!arrow)
        {
            if (foodChange == 1)
            {
                foodChange = foodUpgrade;
            }
            else
            {
                foodChange--;
            }
        }
        for (int i = 0; i < foodUpgradeImg.Length; i++)
        {
            foodUpgradeImg[i].sprite = foodArr[foodChange - 1];
        }
        ObscuredPrefs.SetInt("FOODCHANGECOUNT", foodChange);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Coin purchase of a larger food cap; FoodCreate and FoodReset run after saving so the new
    /// FOODMAXCOUNT is shown and used by the food timer.
    /// </summary>
    public void FoodMaxCount()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.foodMaxCount + "PRICE", 0);
        ObscuredLong money = ObscuredPrefs.GetLong("COIN", 0);
        if (money >= priceFoodMaxCount[price])
        {
            PF.CountSubLong("COIN", priceFoodMaxCount[price]);
            PF.CoinCreate();
            price++;
            ObscuredPrefs.SetInt("FOODMAXCOUNT", arrFoodMaxCount[price]);
            ObscuredPrefs.SetInt(ItemName.foodMaxCount + "PRICE", price);
            ObscuredPrefs.Save();
            FoodMaxCountText();
            PF.FoodCreate();
            PF.FD.FoodReset();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("깃털이 부족합니다.");
            StartCoroutine(PF.CoinFail());
        }
    }

    private void FoodMaxCountText()
    {
        ObscuredInt foodMaxCount = ObscuredPrefs.GetInt("FOODMAXCOUNT", 5);
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.foodMaxCount + "PRICE", 0);
        if (price >= priceFoodMaxCount.Length)
        {
            itemBtn[5].interactable = false;
            itemText[5].text = "<size=45>먹이 최대치 증가</size>\n" + foodMaxCount + " \n더 많은 먹이를 모을 수 있다.";
            itemPriceText[5].text = "최고레벨";
        }
        else
        {
            itemText[5].text = "<size=45>먹이 최대치 증가</size>\n" + foodMaxCount + " -> " + arrFoodMaxCount[price + 1] +
                "\n더 많은 먹이를 모을 수 있다.";
            itemPriceText[5].text = PF.StringUnit(priceFoodMaxCount[price]);
        }
    }

    /// <summary>
    /// Diamond purchase; the first one sets ISFIREDOVE and stores arrMagic[1] = 10 as
    /// FIREDOVEPRECENT, each later one adds 2 points up to 40.
    /// </summary>
    public void Magic()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.magic + "PRICE", 0);
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        if (dia >= priceMagic[price])
        {
            PF.CountSub("DIA", priceMagic[price]);
            PF.DiaCreate();
            price++;
            ObscuredPrefs.SetBool("ISFIREDOVE", true);
            ObscuredPrefs.SetInt("FIREDOVEPRECENT", arrMagic[price]);
            ObscuredPrefs.SetInt(ItemName.magic + "PRICE", price);
            ObscuredPrefs.Save();
            MagicText();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("다이아가 부족합니다.");
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// At level 0 shows the base percent without a preview; from level 1 on the hamster is shown
    /// and the next percent is previewed.
    /// </summary>
    private void MagicText()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.magic + "PRICE", 0);
        if (priceMagic.Length <= price)
        {
            hamsterIdle.SetActive(true);
            itemBtn[6].interactable = false;
            itemText[6].text = "<size=45>햄스터 매직</size>\n" + arrMagic[price] + "%\n" +
                "<size=35>2단계 합체할 확률이 늘어난다.</size>";
            itemPriceText[6].text = "최고레벨";
        }
        else
        {
            if(price <= 0)
            {
                itemText[6].text = "<size=45>햄스터 매직</size>\n" + arrMagic[price] + "%\n" +
                    "<size=35>확률로 합칠때 2단계 상승</size>";
            }
            else
            {
                hamsterIdle.SetActive(true);
                itemText[6].text = "<size=45>햄스터 매직</size>\n" + arrMagic[price] + "% -> " +
                    arrMagic[price + 1] + "%\n<size=35>2단계 합체할 확률이 늘어난다.</size>";
            }
            itemPriceText[6].text = priceMagic[price].ToString("n0");
        }
    }

    /// <summary>
    /// Only advances the stored level; DoveCupid reads it on its next cycle to choose the interval
    /// and whether to fire.
    /// </summary>
    public void Cupid()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.cupid + "PRICE", 0);
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        if (dia >= priceCupid[price])
        {
            PF.CountSub("DIA", priceCupid[price]);
            PF.DiaCreate();
            price++;
            ObscuredPrefs.SetInt(ItemName.cupid + "PRICE", price);
            ObscuredPrefs.Save();
            CupidText();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("다이아가 부족합니다.");
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// From level 1 on, it reveals the rabbit and the GB cupid markers; at level 0 it shows the
    /// fixed 30-second text.
    /// </summary>
    private void CupidText()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.cupid + "PRICE", 0);
        if(priceCupid.Length <= price)
        {
            rabbit.SetActive(true);
            PF.GB.cupidPos.SetActive(true);
            PF.GB.cupidOnOff.SetActive(true);
            itemBtn[7].interactable = false;
            itemText[7].text = "<size=45>큐피트의 화살</size>\n" + arrCupid[price] + "초\n더 빠르게 자동으로 합친다.";
            itemPriceText[7].text = "최고레벨";
        }
        else
        {
            if(price <= 0)
            {
                itemText[7].text = "<size=45>큐피트의 화살</size>\n30초 마다\n자동으로 합친다.";
            }
            else
            {
                rabbit.SetActive(true);
                PF.GB.cupidPos.SetActive(true);
                PF.GB.cupidOnOff.SetActive(true);
                itemText[7].text = "<size=45>큐피트의 화살</size>\n" + arrCupid[price] + "초 -> " +
                    arrCupid[price + 1] + "초\n더 빠르게 자동으로 합친다.";
            }
            itemPriceText[7].text = priceCupid[price].ToString("n0");
        }
    }

    /// <summary>
    /// Endless auto-merge timer: waits the current interval, then fires only if cupid is owned and
    /// PF.isCupidStart is set after PF.DoveList.
    /// </summary>
    IEnumerator DoveCupid()
    {
        while (true)
        {
            ObscuredInt price = ObscuredPrefs.GetInt(ItemName.cupid + "PRICE", 0);
            // E.g. level 3 gives 28; with cupidMinus 2 and allCoolTime 1 the wait is 25 s.
            ObscuredInt cupidTime = arrCupid[price] - PF.cupidMinus - PF.allCoolTime;
            StartCoroutine(PF.GB.cupidTime(cupidTime));
            yield return new WaitForSeconds(cupidTime);
            // Read again after the wait so a purchase made during the countdown is honored this
            // cycle.
            price = ObscuredPrefs.GetInt(ItemName.cupid + "PRICE", 0);
            if (price >= 1)
            {
                PF.DoveList();
                // Flag is cleared before the two-second attack animation so one trigger plays it
                // only once.
                if (PF.isCupidStart)
                {
                    PF.isCupidStart = false;
                    rabbitIdle.SetActive(false);
                    rabbitAttack.SetActive(true);
                    yield return new WaitForSeconds(2f);
                    rabbitIdle.SetActive(true);
                    rabbitAttack.SetActive(false);
                    PF.TP.Tro_Cupid();
                }
            }
        }
    }

    /// <summary>
    /// Only advances the level; BeaverCoroutine picks up the shorter interval on its next cycle.
    /// </summary>
    public void Beaver()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.beaver + "PRICE", 0);
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        if (dia >= priceBeaver[price])
        {
            PF.CountSub("DIA", priceBeaver[price]);
            PF.DiaCreate();
            price++;
            ObscuredPrefs.SetInt(ItemName.beaver + "PRICE", price);
            ObscuredPrefs.Save();
            BeaverText();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("다이아가 부족합니다.");
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Level 0 shows the 200-second base without preview; owned levels reveal the beaver objects
    /// and preview the next interval.
    /// </summary>
    private void BeaverText()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.beaver + "PRICE", 0);
        if (priceBeaver.Length <= price)
        {
            beaverActive.SetActive(true);
            PF.GB.beaverPos.SetActive(true);
            itemBtn[8].interactable = false;
            itemText[8].text = "<size=45>DJ비버 타임</size>\n" + arrBeaver[price] + "초 마다\n비버타임동안 쪼는시간 감소.";
            itemPriceText[8].text = "최고레벨";
        }
        else
        {
            if(price <= 0)
            {
                itemText[8].text = "<size=45>DJ비버 타임</size>\n" + arrBeaver[price] + "초 마다\n비버타임동안 쪼는시간 감소.";
            }
            else
            {
                beaverActive.SetActive(true);
                PF.GB.beaverPos.SetActive(true);
                itemText[8].text = "<size=45>DJ비버 타임</size>\n" + arrBeaver[price] + "초 -> " + arrBeaver[price + 1] +
                "초 마다\n비버타임동안 쪼는시간 감소.";
            }
            itemPriceText[8].text = priceBeaver[price].ToString("n0");
        }
    }

    /// <summary>
    /// One full cycle lasts coolTime + 2 s warning + PF.beaverTimePlus, e.g. level 1 with
    /// allCoolTime 0 waits 200 s before the warning text.
    /// </summary>
    IEnumerator BeaverCoroutine()
    {
        while (true)
        {
            ObscuredInt price = ObscuredPrefs.GetInt(ItemName.beaver + "PRICE", 0);
            ObscuredInt coolTime = arrBeaver[price] - PF.allCoolTime;
            StartCoroutine(PF.GB.beaverTime(coolTime));
            yield return new WaitForSeconds(coolTime);
            price = ObscuredPrefs.GetInt(ItemName.beaver + "PRICE", 0);
            if (price >= 1)
            {
                beaverTimeText.SetActive(true);
                yield return new WaitForSeconds(2f);
                // Setting beaverHamster keeps EatSpeedText from overwriting the boosted eatSpeed
                // during the event.
                PF.beaverHamster = true;
                PF.SM.Beaver(true);
                beaverTimeText.SetActive(false);
                beaverAni.SetBool("isStart", true);
                PF.eatSpeed = PF.beaverEatSpeed;
                PF.eatSpeed2 = PF.beaverEatSpeed;
                lightActive.SetActive(true);
                yield return new WaitForSeconds(PF.beaverTimePlus);
                beaverAni.SetBool("isStart", false);
                PF.beaverHamster = false;
                // Restores the saved peck interval, default 3, and the fixed 0.3 value for
                // eatSpeed2 once the event ends.
                PF.eatSpeed = ObscuredPrefs.GetFloat("EATSPEED", 3);
                PF.SM.Beaver(false);
                PF.eatSpeed2 = 0.3f;
                lightActive.SetActive(false);
                PF.TP.Tro_Dance();
            }
        }
    }

    /// <summary>
    /// Diamond purchase of the mimic chest level; a shorter cooldown applies from the next
    /// scheduled cycle.
    /// </summary>
    public void Mimic()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.mimic + "PRICE", 0);
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        if (dia >= priceMimic[price])
        {
            PF.CountSub("DIA", priceMimic[price]);
            PF.DiaCreate();
            price++;
            ObscuredPrefs.SetInt(ItemName.mimic + "PRICE", price);
            ObscuredPrefs.Save();
            // Only the first purchase starts the Invoke chain; from then on MimicGetDia
            // reschedules it, so calling MimicCreate again would stack a second timer.
            if(price == 1)
            {
                MimicCreate();
            }
            MimicText();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("다이아가 부족합니다.");
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Intervals are shown as mm:ss via TimeChange; owned levels reveal the chest and its GB
    /// marker.
    /// </summary>
    private void MimicText()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.mimic + "PRICE", 0);
        if (priceMimic.Length <= price)
        {
            mimicActive.SetActive(true);
            PF.GB.mimicPos.SetActive(true);
            itemBtn[9].interactable = false;
            itemText[9].text = "<size=45>다이아 상자</size>\n" + TimeChange(arrMimic[price]) +
                "마다\n봉인 해제된다.";
            itemPriceText[9].text = "최고레벨";
        }
        else
        {
            if(price <= 0)
            {
                itemText[9].text = "<size=45>다이아 상자</size>\n" + TimeChange(arrMimic[price]) +
                    "마다\n다이아를 얻을 수 있다.";
            }
            else
            {
                mimicActive.SetActive(true);
                PF.GB.mimicPos.SetActive(true);
                itemText[9].text = "<size=45>다이아 상자</size>\n" + TimeChange(arrMimic[price]) +
            "초 -> " + TimeChange(arrMimic[price + 1]) +
            "초\n봉인해제 시간이 감소된다.";
            }
            itemPriceText[9].text = priceMimic[price].ToString("n0");
        }
    }

    /// <summary>
    /// Splits seconds into whole minutes and the remainder, each padded to two digits, e.g. 290
    /// becomes "04:50".
    /// </summary>
    string TimeChange(int time)
    {
        ObscuredFloat minutesFloat = Mathf.FloorToInt(time / 60);
        ObscuredFloat secondsFloat = time % 60;
        return string.Format("{0:00}:{1:00}", minutesFloat, secondsFloat);
    }

    /// <summary>
    /// Collects the chest: locks the ItemAni button on the scene object "mimic_idle_1", plays the
    /// final animation, schedules the next cycle and flies the diamond icon before DiaActive pays
    /// out.
    /// </summary>
    public void MimicGetDia()
    {
        GameObject.Find("mimic_idle_1").GetComponent<ItemAni>().mimic.interactable = false;
        mimicAni.SetBool("isStart", false);
        mimicAni.SetBool("isFinal", true);
        dia.gameObject.SetActive(true);
        MimicCreate();
        PF.SM.Dia();
        // Move 0.5 s, pop to 1.2 scale in 0.2 s, shrink to 0.01 in 0.2 s; the payout runs only on
        // completion.
        Sequence seq = DOTween.Sequence();
        seq.Append(dia.transform.DOMove(new Vector2(diaPos.position.x, diaPos.position.y), 0.5f));
        seq.Append(dia.transform.DOScale(1.2f, 0.2f));
        seq.Append(dia.transform.DOScale(0.01f, 0.2f)).OnComplete(DiaActive);
    }

    /// <summary>
    /// Resets the icon, then rolls the reward: 1 diamond, 2 if any of abilities 6, 13, 37 or 48 is
    /// held and the roll lands within PF.mimicPercent, doubled again on a DIA_DOUBLE_BUY percent
    /// roll, so at most 4.
    /// </summary>
    private void DiaActive()
    {
        dia.transform.position = dia1stPos;
        dia.transform.localScale = new Vector2(1, 1);
        dia.gameObject.SetActive(false);
        ObscuredInt diaCount = 1;
        if (PF.isAbility[6] || PF.isAbility[13] || PF.isAbility[37] || PF.isAbility[48])
        {
            // The roll is 1..100, so "< mimicPercent + 1" means a mimicPercent% chance, e.g. 20
            // hits on rolls 1..20.
            if (Random.Range(1, 101) < PF.mimicPercent + 1)
            {
                diaCount = 2;
            }
        }
        if(Random.Range(1,101) <= ObscuredPrefs.GetInt("DIA_DOUBLE_BUY", 0))
        {
            diaCount = diaCount * 2;
        }
        PF.CountPlus("DIA", diaCount);
        PF.DiaCreate();
        PF.TP.Tro_Mimic();
        PF.CountPlus("MACROCOUNT", 1);
        // Threshold is rolled fresh each time from 30 to 35, so a stored count of 36 or more
        // always triggers and resets.
        if (ObscuredPrefs.GetInt("MACROCOUNT", 0) > Random.Range(30, 36))
        {
            ObscuredPrefs.SetInt("MACROCOUNT", 0);
            PF.PN.MacroStart();
        }
}

    /// <summary>
    /// Invoke target that arms the chest animation once the cooldown ends.
    /// </summary>
    void MimicCoroutine()
    {
        mimicAni.SetBool("isStart", true);
        mimicAni.SetBool("isFinal", false);
    }

    /// <summary>
    /// Does nothing until a mimic is owned; the cooldown subtracts both PF reductions, e.g. level 2
    /// with mimicCoolTime 10 and allCoolTime 5 gives 285 s.
    /// </summary>
    private void MimicCreate()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.mimic + "PRICE", 0);
        if (price > 0)
        {
            ObscuredInt coolTime = arrMimic[price] - PF.mimicCoolTime - PF.allCoolTime;
            StartCoroutine(PF.GB.mimicTime(coolTime));
            Invoke("MimicCoroutine", coolTime);
        }
    }

    /// <summary>
    /// One-time 100-diamond unlock stored as MOVEONOFFBUY; MoveOnOffText then reveals the toggle
    /// and disables this button.
    /// </summary>
    public void MoveOnOff()
    {
        ObscuredInt price = 100;
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        if (dia >= price)
        {
            PF.CountSub("DIA", price);
            PF.DiaCreate();
            ObscuredPrefs.SetBool("MOVEONOFFBUY", true);
            ObscuredPrefs.Save();
            MoveOnOffText();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("다이아가 부족합니다.");
            StartCoroutine(PF.DiaFail());
        }
    }

    private void MoveOnOffText()
    {
        ObscuredBool isBuy = ObscuredPrefs.GetBool("MOVEONOFFBUY", false);
        if (isBuy)
        {
            moveOnOffBtn.SetActive(true);
            moveOnOffItemBtn.interactable = false;
            moveOnOffText.text = "최고레벨";
        }
        else
        {
            if (!isBuy)
            {
                moveOnOffText.text = "100";
            }
        }
    }

    /// <summary>
    /// One-time 100-diamond unlock stored as PLUSONOFFBUY, handled the same way as MoveOnOff.
    /// </summary>
    public void PlusOnOff()
    {
        ObscuredInt price = 100;
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        if (dia >= price)
        {
            PF.CountSub("DIA", price);
            PF.DiaCreate();
            ObscuredPrefs.SetBool("PLUSONOFFBUY", true);
            ObscuredPrefs.Save();
            PlusOnOffText();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("다이아가 부족합니다.");
            StartCoroutine(PF.DiaFail());
        }
    }

    private void PlusOnOffText()
    {
        ObscuredBool isBuy = ObscuredPrefs.GetBool("PLUSONOFFBUY", false);
        if (isBuy)
        {
            plusOnOffBtn.SetActive(true);
            plusOnOffItemBtn.interactable = false;
            plusOnOffText.text = "최고레벨";
        }
        else
        {
            if (!isBuy)
            {
                plusOnOffText.text = "100";
            }
        }
    }

    /// <summary>
    /// Only advances the stored level and refreshes the label; here the level only shows
    /// foodAutoActive from level 1 on.
    /// </summary>
    public void FoodAuto()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.foodAuto + "PRICE", 0);
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        if (dia >= priceFoodAuto[price])
        {
            PF.CountSub("DIA", priceFoodAuto[price]);
            PF.DiaCreate();
            price++;
            ObscuredPrefs.SetInt(ItemName.foodAuto + "PRICE", price);
            ObscuredPrefs.Save();
            FoodAutoText();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("다이아가 부족합니다.");
            StartCoroutine(PF.DiaFail());
        }
    }

    private void FoodAutoText()
    {
        ObscuredInt price = ObscuredPrefs.GetInt(ItemName.foodAuto + "PRICE", 0);
        if (priceFoodAuto.Length <= price)
        {
            foodAutoActive.SetActive(true);
            itemBtn[10].interactable = false;
            itemText[10].text = "<size=45>자동 먹이주기</size>\n" + arrFoodAuto[price] + "초 마다\n자동으로 먹이를 줍니다.";
            itemPriceText[10].text = "최고레벨";
        }
        else
        {
            if (price <= 0)
            {
                itemText[10].text = "<size=45>자동 먹이주기</size>\n" + arrFoodAuto[price] + "초 마다\n자동으로 먹이를 줍니다.";
            }
            else
            {
                foodAutoActive.SetActive(true);
                itemText[10].text = "<size=45>자동 먹이주기</size>\n" + arrFoodAuto[price] + "초 -> " + arrFoodAuto[price + 1] +
                    "초 마다\n자동으로 먹이를 줍니다.";
            }
            itemPriceText[10].text = priceFoodAuto[price].ToString("n0");
        }
    }

    /// <summary>
    /// Flat 50-diamond purchase that raises FOODUPGRADE2_COUNT by one; FoodUpgrade2Text sets
    /// whether the button may be used.
    /// </summary>
    public void FoodUpgrade2()
    {
        ObscuredInt foodUpgrade2Count = ObscuredPrefs.GetInt("FOODUPGRADE2_COUNT", 1);
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        if (dia >= 50)
        {
            PF.CountSub("DIA", 50);
            PF.DiaCreate();
            foodUpgrade2Count++;
            ObscuredPrefs.SetInt("FOODUPGRADE2_COUNT", foodUpgrade2Count);
            ObscuredPrefs.Save();
            FoodUpgrade2Text();
            PF.SM.BuyBTN();
        }
        else
        {
            PF.WarningPanel("다이아가 부족합니다.");
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Chooses between four states: maxed when the count is within 6 of the last tier (47, so count
    /// 41 or more), locked while FOODUPGRADE is below 15, waiting while FOODUPGRADE is within 6 of
    /// the count, else buyable. E.g. FOODUPGRADE 20 with count 13 is buyable, count 14 is not.
    /// </summary>
    private void FoodUpgrade2Text()
    {
        ObscuredInt foodUpgrade2Count = ObscuredPrefs.GetInt("FOODUPGRADE2_COUNT", 1);
        ObscuredInt foodUpgradeCount = ObscuredPrefs.GetInt("FOODUPGRADE", 1);
        if (arrFoodUpgrade[arrFoodUpgrade.Length - 1] - foodUpgrade2Count <= 6)
        {
            foodUp2Btn.interactable = false;
            foodUp2Text.text = "<size=45>먹이 업그레이드2</size>\n" + foodUpgrade2Count + " ~" +
                foodUpgradeCount + "번째\n먹이에서 초반 둘기가 나오지 않는다.";
            foodUp2PriceText.text = "최고레벨";
        }
        else
        {
            if(foodUpgradeCount < 15)
            {
                foodUp2Btn.interactable = false;
                foodUp2Text.text = "<size=45>먹이 업그레이드2</size>\n" + foodUpgrade2Count + " -> " +
                    (foodUpgrade2Count + 1) + " ~" +
                    foodUpgradeCount + "번째\n먹이에서 초반 둘기가 나오지 않는다.";
                foodUp2PriceText.text = "먹이15단계부터구매가능";
            }
            else if(foodUpgradeCount - foodUpgrade2Count <= 6 && foodUpgradeCount >= 15)
            {
                foodUp2Btn.interactable = false;
                foodUp2Text.text = "<size=45>먹이 업그레이드2</size>\n" + foodUpgrade2Count + " -> " +
                    (foodUpgrade2Count + 1) + " ~" +
                    foodUpgradeCount + "번째\n먹이에서 초반 둘기가 나오지 않는다.";
                foodUp2PriceText.text = "먹이업그레이드필요";
            }
            else
            {
                foodUp2Btn.interactable = true;
                foodUp2Text.text = "<size=45>먹이 업그레이드2</size>\n" + foodUpgrade2Count + " -> " +
                    (foodUpgrade2Count + 1) + " ~" +
                    foodUpgradeCount + "번째\n먹이에서 초반 둘기가 나오지 않는다.";
                foodUp2PriceText.text = "50";
            }
        }
    }

    /// <summary>
    /// Flips the setting, tints the button to match, and saves it at once so Awake restores the
    /// same state next launch.
    /// </summary>
    public void FoodUpgrade2_OnOff()
    {
        if (isFoodUpgrade2OnOff)
        {
            isFoodUpgrade2OnOff = false;
            foodUp2OnOffBtn.color = Color.gray;
            foodUp2OnOffText.text = "O F F";
        }
        else if (!isFoodUpgrade2OnOff)
        {
            isFoodUpgrade2OnOff = true;
            foodUp2OnOffBtn.color = foodUp2OnOffBtnColor;
            foodUp2OnOffText.text = "O N";
        }
        ObscuredPrefs.SetBool("FOODUPGRADE2_ONOFF", isFoodUpgrade2OnOff);
        ObscuredPrefs.Save();
    }
}
