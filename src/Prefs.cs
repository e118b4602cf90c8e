/*
 * Keeps the game's persisted state in ObscuredPrefs and mirrors it into UI text, spawns the saved
 * doves and holds the shared bonus values other components read. Awake fills the price, name and
 * description tables and sizes isAbility. Start then computes the screen bounds in pos, rebuilds
 * every saved dove into doveList and refreshes the counters, so those two steps must run first.
 * When cupid is on, DoveList finds the lowest dove type with two copies on the field, tweens them
 * together and, one second later, doveDelete removes both and asks DM for the merged dove.
 * AbilitySwitch adds each unlocked ability's bonus to the public fields, and the Count helpers
 * read, change and save a stored number in one call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;

public class Prefs : MonoBehaviour
{
    #region ClassInfo
    /// <summary>
    /// References to sibling components; this class calls Food, DoveMove, DoveBuy, Panels,
    /// SoundManager, AdMob and UnityAdsHelper directly and keeps the rest for other scripts.
    /// </summary>
    public Food FD;
    public DoveMove DM;
    public DoveBuy DB;
    public Trophy TP;
    public Panels PN;
    public SoundManager SM;
    public AdMob AD;
    public Egg EG;
    public GageBar GB;
    public Item IT;
    public MutantDove MD;
    public UnityAdsHelper UA;
    public BackGround BG;
    public GoldItem GI;
    public Factory FT;
    #endregion
    #region good
    public GameObject[] dovePrefab;
    /// <summary>
    /// Every live dove instance, in spawn order; the pairing search, doveDelete and DovePosSave all
    /// work from this list, so a dove missing from it is never merged or saved.
    /// </summary>
    public List<GameObject> doveList = new List<GameObject>();
    /// <summary>
    /// Indexed by zero-based dove type; each value is both that type's per-second yield added to
    /// second and the amount shown as the dove's feather gain in the collection popup.
    /// </summary>
    public ObscuredLong[] doveBuyPrice;
    public string[] doveName;
    /// <summary>
    /// Bonus fields from here down start at a baseline set in Awake and only grow through
    /// AbilitySwitch, so their inspector values are overwritten on load.
    /// </summary>
    public ObscuredLong coinPlus = 0;
    public ObscuredInt adsDouble = 300;
    public ObscuredInt adsDia = 3;
    #endregion
    #region Object
    public Text foodText;
    public Text coinText;
    public Text diaText;
    public Text doveCountTxt;
    /// <summary>
    /// Number of doves now spawned; it rises as DoveCreate rebuilds each one and it is shown
    /// against the stored DOVEMAXCOUNT.
    /// </summary>
    public ObscuredInt doveCount;
    public ObscuredFloat eatSpeed;
    public ObscuredFloat eatSpeed2;
    public GameObject heartPrefab;
    public GameObject HeartPos;
    public Image cupidOnOffImg;
    public Sprite[] cupidOnOffSp;
    public GameObject cupidOnPanel;
    public Image[] dogamBackImage;
    public Image[] dogamImage;
    public Text[] dogamText;
    public GameObject dogamPopup;
    public GameObject[] dogamPopupImage;
    public Text dogamPopupNameText;
    public Text dogamPopupExText;
    public Text dogamPopupCoinText;
    public string[] doveEx;
    public GameObject tutoActive;
    public GameObject eggPrefab;
    public Transform eggTr;
    public ObscuredInt eggCoolTime;
    public ObscuredLong eggCoin = 100;
    #endregion
    #region Status
    public ObscuredBool isPanel;
    public ObscuredBool isCupidStart;
    public ObscuredBool isCupidOnOff;
    public ObscuredBool isAdsCoin;
    public ObscuredBool isEgg;
    #endregion
    #region public
    public ObscuredInt mutantPercent = 200;
    public GameObject[] same;
    public GameObject[] same2;
    [HideInInspector]
    public ObscuredInt nowDoveCount;
    public ObscuredInt maxCountPlus = 0;
    public ObscuredInt mimicPercent = 0;
    public ObscuredFloat foodAutoMinus = 0;
    public ObscuredInt mimicCoolTime = 0;
    public ObscuredInt hamsterPercent = 0;
    public ObscuredInt beaverTimePlus = 5;
    public ObscuredInt foodPercent = 0;
    public ObscuredInt cupidMinus = 0;
    public ObscuredInt eggTimeMinus = 0;
    public ObscuredFloat doveBuyMinus = 0;
    public ObscuredBool beaverHamster = false;
    public ObscuredInt allCoolTime = 0;
    public ObscuredInt eggDiaPercent = 1;
    #endregion
    public ObscuredInt cupidDoublePercent = 0;
    public ObscuredInt doveBuyUpPercent = 102;
    public ObscuredInt autoFoodDoublePercent = 102;
    public ObscuredFloat beaverEatSpeed = 0.1f;
    public ObscuredFloat minigameTime = 40;
    /// <summary>
    /// Top-right screen corner in world units, set in Start; spawn and meeting points use ±pos
    /// inset by one unit so objects stay on screen.
    /// </summary>
    public Vector2 pos;
    GameObject newDove;

    ObscuredInt doveprefs;
    ObscuredInt adCount;
    public GameObject BOLAD;
    ObscuredInt BOLadCount;
    public ObscuredBool isMoveOnOff;
    public Image moveOnOffImg;
    public Sprite[] moveOnOffSp;
    public ObscuredBool isPlusOnOff;
    public Image plusOnOffImg;
    public Sprite[] plusOnOffSp;
    public ObscuredBool isFoodAutoOnOff;
    public Image foodAutoOnOffImg;
    public Sprite[] foodAutoOnOffSp;

    #region Setting
    private void Awake()
    {
        // Restores every bonus to its baseline, because AbilitySwitch only adds to these fields
        // and each session must reapply abilities from zero.
        coinPlus = 0;
        adsDouble = 300;
        adsDia = 0;
        eggCoin = 100;
        mutantPercent = 200;
        maxCountPlus = 0;
        mimicPercent = 0;
        foodAutoMinus = 0;
        mimicCoolTime = 0;
        hamsterPercent = 0;
        beaverTimePlus = 5;
        foodPercent = 0;
        cupidMinus = 0;
        eggTimeMinus = 0;
        doveBuyMinus = 0;
        beaverHamster = false;
        allCoolTime = 0;
        doveBuyUpPercent = 0;
        autoFoodDoublePercent = 0;
        beaverEatSpeed = 0.1f;
        minigameTime = 40;
        // Keeps the screen awake while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The tables must exist before isAbility is sized from them and before Start spawns doves,
        // since SecondCoin reads doveBuyPrice.
        ArrCreate();
        // One flag per dove type (60 entries, the length of the price table); DoveCountText reads
        // indices 3, 11, 31 and 42, so this must run before Start.
        isAbility = new ObscuredBool[doveBuyPrice.Length];
    }
    private void Start()
    {
        // Must come before DoveCreate, whose random positions are drawn inside ±pos.
        pos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        // Only slots 0 and 1 are written by the pairing code, which returns as soon as it has two
        // matches.
        same = new GameObject[5];
        same2 = new GameObject[5];
        doveCount = 0;
        nowDoveCount = 0;
        second = 0;
        isPanel = true;
        isCupidStart = false;
        isAdsCoin = false;
        isEgg = false;
        // Each toggle defaults to on; a stored off value only swaps its icon to sprite index 1,
        // index 0 being the on icon.
        isCupidOnOff = ObscuredPrefs.GetBool("CUPIDONOFF", true);
        if (isCupidOnOff == false)
        {
            cupidOnOffImg.sprite = cupidOnOffSp[1];
        }
        isMoveOnOff = ObscuredPrefs.GetBool("MOVEONOFF", true);
        if (isMoveOnOff == false)
        {
            moveOnOffImg.sprite = moveOnOffSp[1];
        }
        isPlusOnOff = ObscuredPrefs.GetBool("PLUSONOFF", true);
        if (isPlusOnOff == false)
        {
            plusOnOffImg.sprite = plusOnOffSp[1];
        }
        isFoodAutoOnOff = ObscuredPrefs.GetBool("FOODAUTOONOFF", true);
        if (isFoodAutoOnOff == false)
        {
            foodAutoOnOffImg.sprite = foodAutoOnOffSp[1];
        }

        // Rebuilds saved doves first, so doveCount and second are final before the counter texts
        // refresh.
        DoveCreate();
        FoodCreate();
        DoveCountText();
        CoinCreate();
        DiaCreate();
        DogamCreate();
        TutorialCreate();

        eatSpeed = ObscuredPrefs.GetFloat("EATSPEED", 3.0f);
        eatSpeed2 = 0.3f;

        StartCoroutine(EggCreate());
        eggPrefab.SetActive(false);

        // One-time grant: on a fresh save the food count is set to 5 and the flag is cleared, so
        // later launches skip this block.
        if (ObscuredPrefs.GetBool("firstRewoard", true) == true)
        {
            ObscuredPrefs.SetInt("FOODCOUNT", 5);
            ObscuredPrefs.SetBool("firstRewoard", false);
            ObscuredPrefs.Save();
            FoodCreate();
            FD.FoodReset();
        }

        // Grants 100 DIA once through CountPlus and shows the notice panel, which FirstFreeDIA
        // hides again.
        if (ObscuredPrefs.GetBool("eventdiafree100", true) == true)
        {
            CountPlus("DIA", 100);
            ObscuredPrefs.SetBool("eventdiafree100", false);
            ObscuredPrefs.Save();
            DiaCreate();
            firstFreeDIA.SetActive(true);
        }
        if (nowDoveCount >= 15)
        {
            secondText.gameObject.SetActive(true);
        }
        // When ISTUTO is stored as false the two tutorial pointer objects are destroyed.
        if (ObscuredPrefs.GetBool("ISTUTO", true) == false)
        {
            Destroy(fingerDel[0]);
            Destroy(fingerDel[1]);
        }
    }
    public GameObject firstFreeDIA;
    public void FirstFreeDIA()
    {
        firstFreeDIA.SetActive(false);
    }

    public GameObject[] fingerDel;

    /// <summary>
    /// Fills the per-type tables in dove order; index n describes the dove whose tag is DOVE(n+1),
    /// so all tables must stay the same length as dovePrefab.
    /// </summary>
    private void ArrCreate()
    {
        // Sixty ascending values, one per dove type.
        doveBuyPrice = new ObscuredLong[]            // 둘기 구입 가격
            { 1,2,3,4,6,9,13,19,28,41,60,88,129,189,277,406,595,872,1278,1873,
                2745,4023,5896,8641,12664,18560,27201,39865,58425,85626,125491,183916,269542,395033,
                578949,848491,1243524,1822473,2670964,3914488,5736961,8407925,12322413,18059374,
                26467299,38789712,56849086,83316385,109783684,148573396,205422482,288738867,
                398522551,547095947,752518429,1041257296,1439779847,1986875794,2739394223,3780651519};
        doveName = new string[]
        {
            "둘기","백둘기","닭둘기","비둘기","눈둘기","도둑둘기","반신욕둘기","쉐프둘기","둘기대왕","부스터둘기","체스둘기",
            "숫자둘기", "근육둘기", "지니둘기", "행군둘기", "스핑크스둘기", "프린세스둘기" ,"둘나리자", "로봇둘기",
            "조이스틱둘기", "신호등둘기", "핫도그둘기", "화분둘기", "당근둘기", "맨홀둘기", "동전둘기", "폭탄둘기",
            "비상구둘기", "산신령둘기", "햇님둘기", "아기공룡둘기", "베개둘기", "바나나둘기", "시계둘기", "빨래둘기",
            "헬리콥터둘기", "전구둘기", "부채둘기", "모자둘기", "립스틱둘기", "별똥별둘기", "팝콘둘기", "신사둘기",
            "하드둘기", "구름둘기", "자물쇠둘기", "소라둘기", "메달둘기", "종이배둘기", "커터칼둘기", "셔틀콕둘기",
            "함수둘기", "자석둘기", "지구둘기", "뽑기둘기", "드럼둘기", "복권둘기", "휴지둘기", "큐브둘기", "떡국둘기"
        };
        doveEx = new string[]
        {
            "가장 전형적인 비둘기 언제 어디서나 볼 수 있다", "고운 빛깔을 자랑하는 백둘기", "토실토실한 게 닭인지 비둘기인지 구별이 안 되는 닭둘기 먹는 걸 좋아한다.",
            "비를 좋아하지만 비 맞는 건 싫어하는 비(Rain)둘기", "눈밭을 신나게 뛰어다니다가 눈둘기가 되어버렸다.", "머리가 좋아지면서 잔머리도 좋아진 둘기 은행이나 빈집에서 출현",
            "반신욕의 참맛을 알아버린 둘기 항상 목욕탕에 있다.", "맛집 리뷰 평점 4.9에 빛나는 스타쉐프둘기.", "전설의 둘기 대왕 역사책에서 볼 수 있다.", "날기 귀찮아하는 둘기가 개발한 부스터",
            "영리하기로 소문난 둘기, 체스판 알파고를 만나보는 게 소원이다.", "둘기도 이제 숫자 공부를 하기 시작했다... 1..2..3", "핫둘핫둘 날씬한 몸매를 원하십니까? 당신도 할 수 있어요!!",
            "램프에서도 둘기가 등장한다. 램프를 쓰다듬으면 출현. 소원을 말해봐", "둘기도 국방의 의무를 지키는 시대가 왔다. 행군은 필수",
            "사자와 사람의 형상이 아닌 둘기와 사자의 형상을 한 불가사의다.", "둘기왕국의 하나뿐인 공주이자 후계자이다.", "르네상스 시대를 대표하는 작품이다. 둘브르 박물관에 전시되어 있다.",
            "현대기술의 발전을 보여주는 로봇둘기, 아직 개발 중이라 쪼는 동작만 가능.", "게임은 역시 조이스틱으로 해야 제맛.", "항상 열심히 일한다. 무단횡단이 제일 힘 빠지게 한다…..",
            "핫도그를 몰래 먹다가 들키지 않기 위해 핫도그가 되어버렸다.", "식목일날 태어난 둘기 아름다운 자태가 인상적이다", "날 좋아하니? 당근!!!! 날 사랑하니? 당근!!!!!!!!!!!!!",
            "수줍음이 많아 맨홀로 숨어 버렸다.", "둘기가 그려진 곳이 앞인지 뒤인지 항상 헷갈린다….", "통구이가 되고 싶다면 폭탄 버튼을 누르자",
            "비상시엔 비상구둘기를 따라가자", "구름을 타고 다니며 가끔 연못에 출몰한다. 운이 좋으면 금도끼를 받을지도….", "하루의 시작과 끝을 알리는 햇님둘기.",
            "요리보고 조리 봐도 둘기~~둘기~~~", "최고급 비둘기 깃털로 만든 베개 요즘 비둘기 둥지 필수템!", "까보기 전까진 모른다. 비둘기일까? 바나나일까?",
            "9시만 되면 구구구구구구구구구 시간을 알려준다.", "빨래 끝~~~~난 줄 알았지!???", "현재 상공 999미터!!! 전방에 비둘기 떼 등장!! 조심하세요~!",
            "둘디슨이 발명한 전구이다. 전구의 구는 둘기의 울음소리를 따왔다고 한다.", "부채 사용법을 몰라 폈다 접었다 하는둘기… 펴고 흔들어야 시원한데..", "모자를 크게 쓰는 게 유행이라 해서 주문했는데 너무 큰게왔다.",
            "부리를 돋보이게 하는 색과 먹이를 쪼아도 지워지지 않는 지속력!!!", "별똥별 둘기는 떨어지는 게 너무 무서운데 사람들은 소원을 빈다.", "옥수수둘기가 팝콘 둘기가 되었다. 엄청나게 맛있다!!!",
            "매너가 둘기를 만든다. 매너 빼면 시체인 둘기", "컴퓨터 하드도 아닌 난이도 하드도 아닌 아이스크림 하드둘기", "우르르 쾅쾅 둘기 벼락이 떨어진다. 벼락 맞을 확률 100%",
            "비밀번호 9999를 입력하면 자물쇠가 열린다.", "이제 막 독립한 둘기들에게 적합한 보금자리", "드디어!! 둘림픽 금메달입니다~!!!! 1등도 아닌 9등만 기억하는 세상",
            "호화 유람선이 부럽지 않은 둘기호를 타고 태평양 여행을 떠나보세요", "날카로운 부리를 가진 커터칼둘기, 부리를 조심하세요~!!", "둘기 깃털로 만든 셔틀콕이다. 가끔 둘기가 배드민턴 채를 쪼아서 구멍이 난다.",
            "수학책을 펴보면 가끔 함수둘기가 살아 움직인다고 한다.", "강력한 자성을 가진 자석둘기다. 먹이만 보면 달라붙어 버린다.", "푸른 행성 지구둘기, 그 안에서 수많은 둘기들이 행복하게 살아가고 있다.",
            "뽑기둘기안에는 뭐가 들어있을까? (알약아님)", "듣고 있으면 스트레스가 절로 풀리는 드럼둘기!", "이번엔 내가 서민 탈출…! 심장이 쫄깃쫄깃해진다.",
            "쏙쏙 휴지를 뽑는 느낌이 구름을 뽑는듯한 느낌이다", "큐브 둘기챔피언의 신기록은 눈감고 9초이다.", "쫄 때 마다 나이를 한 살 더 먹는 느낌이다."
        };
    }
    /// <summary>
    /// For each type, the stored count under DOVE1, DOVE2 and so on says how many copies to spawn,
    /// and each copy's position lives under DOVE{n}POS{index}.
    /// </summary>
    void DoveCreate()
    {
        for (int i = 0; i < dovePrefab.Length; i++)
        {
            doveprefs = ObscuredPrefs.GetInt("DOVE" + (i + 1), 0);

            for (int a = 0; a < doveprefs; a++)
            {
                // A stored (0,0) means no position was saved, so the dove gets a random on-screen
                // spot that is written back at once; a dove actually left at the origin is
                // therefore re-placed at random on the next load.
                if (ObscuredPrefs.GetVector2("DOVE" + (i + 1) + "POS" + a, new Vector2(0, 0)) == new Vector2(0, 0))
                {
                    float randomX = UnityEngine.Random.Range(-pos.x + 1, pos.x - 1);
                    float randomY = UnityEngine.Random.Range(-pos.y + 1, pos.y - 1);
                    newDove = Instantiate(dovePrefab[i], new Vector2(randomX, randomY), Quaternion.identity) as GameObject;
                    ObscuredPrefs.SetVector2("DOVE" + (i + 1) + "POS" + a, new Vector2(randomX, randomY));
                    ObscuredPrefs.Save();
                }
                else
                {
                    newDove = Instantiate(dovePrefab[i], ObscuredPrefs.GetVector2("DOVE" + (i + 1) + "POS" + a, new Vector2(0, 0)), Quaternion.identity) as GameObject;
                }
                // Adds this dove's price to the per-second total before it joins doveList.
                SecondCoin(true, i);
                doveList.Add(newDove);
                doveCount++;
                DoveCountText();
            }
        }
    }

    /// <summary>
    /// Running sum of doveBuyPrice over all live doves; it is divided by eatSpeed only when
    /// displayed.
    /// </summary>
    public ObscuredFloat second;
    public Text secondText;
    [HideInInspector]
    public void SecondCoin(bool plus, int dove)
    {
        if (plus == true)
        {
            second = second + doveBuyPrice[dove];
        }
        else
        {
            second = second - doveBuyPrice[dove] * 2;
        }
        SecondText();
    }
    /// <summary>
    /// Formats a count in Korean units of ten thousand: each group is split off with division and
    /// remainder from the largest unit down, and the text always ends with 개. Example: 123456789
    /// gives 1억 and remainder 23456789, then 2345만 and 6789, so "1억2345만6789개"; 0 gives just "개",
    /// and 100000005 gives "1억5개" because an empty middle group is skipped.
    /// </summary>
    public string StringUnit(long num)
    {
        long number = num;
        StringBuilder unitCoin = new StringBuilder();

        num = 0;
        long cer = 0; long jo = 0; long eok = 0; long man = 0; long leftMoney = 0;

        // Every branch needs the remaining number to reach its unit, so values below 10000 go
        // straight to the last step, and negative values skip all units.
        if (number >= 10000000000000000)
        {
            cer = number / 10000000000000000;
            number = number % 10000000000000000;

            if (cer > 0)
            {
                unitCoin.Append(cer);
                unitCoin.Append("경");
            }
        }

        if (number >= 1000000000000)
        {
            jo = number / 1000000000000;
            number = number % 1000000000000;

            if (jo > 0)
            {
                unitCoin.Append(jo);
                unitCoin.Append("조");
            }
        }

        if (number >= 100000000)
        {
            eok = number / 100000000;
            number = number % 100000000;

            if (eok > 0)
            {
                unitCoin.Append(eok);
                unitCoin.Append("억");
            }
        }

        if (number >= 10000)
        {
            man = number / 10000;
            number = number % 10000;

            if (man > 0)
            {
                unitCoin.Append(man);
                unitCoin.Append("만");
            }
        }

        if (number != 0)
        {
            unitCoin.Append(number);
            unitCoin.Append("개");
        }
        else
        {
            unitCoin.Append("개");
        }

        return unitCoin.ToString();
    }
    /// <summary>
    /// Shows second divided by eatSpeed, truncated to a whole number; for example second 30 with
    /// eatSpeed 3 shows 10. A stored SECONDBUY percentage is only appended as text and is not
    /// applied to the number.
    /// </summary>
    public void SecondText()
    {
        ObscuredInt beaverBuy = ObscuredPrefs.GetInt("SECONDBUY", 0);
        if (beaverBuy >= 1)
        {
            secondText.text = "초당 획득 깃털 :" + StringUnit((long)((float)second / (float)eatSpeed)) + " + " + beaverBuy + "%";
        }
        else
        {
            secondText.text = "초당 획득 깃털 :" + StringUnit((long)((float)second / (float)eatSpeed));
        }
    }
    public void DoveCountText()
    {
        // The stored maximum defaults to 5 doves.
        doveCountTxt.text = doveCount.ToString() + " / " + ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5);
        // These indices are one below the AbilitySwitch cases 4, 12, 32 and 43, which are the ones
        // that raise maxCountPlus; when any of them is set the bonus is appended after the stored
        // maximum.
        if (isAbility[3] == true || isAbility[11] == true || isAbility[31] == true || isAbility[42] == true)
        {
            doveCountTxt.text = doveCount.ToString() + " / " + ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5) + "+" + maxCountPlus;
        }
    }
    public void CoinCreate()
    {
        // Caps the stored coin total at 9e18, just under the long maximum, before it is formatted.
        if (ObscuredPrefs.GetLong("COIN", 0) >= 9000000000000000000)
        {
            ObscuredPrefs.SetLong("COIN", 9000000000000000000);
            ObscuredPrefs.Save();
        }
        coinText.text = StringUnit(ObscuredPrefs.GetLong("COIN", 0));
    }
    public void DiaCreate()
    {
        // The n0 format adds group separators to the diamond count.
        diaText.text = ObscuredPrefs.GetInt("DIA", 0).ToString("n0");
    }
    public void FoodCreate()
    {
        foodText.text = "(" + ObscuredPrefs.GetInt("FOODCOUNT", 0) + " / " + ObscuredPrefs.GetInt("FOODMAXCOUNT", 5) + ")";
    }
    /// <summary>
    /// Each Count helper reads the stored value with a default of 0, adds or subtracts, and saves
    /// at once; with no checked context, an int or long that goes past its limit wraps around.
    /// </summary>
    public void CountPlusLong(string tag, long num)
    {
        long _chime = ObscuredPrefs.GetLong(tag, 0); ;
        _chime += num;
        ObscuredPrefs.SetLong(tag, _chime);
        ObscuredPrefs.Save();
    }
    public void CountSubLong(string tag, long num)
    {
        long _chime = ObscuredPrefs.GetLong(tag, 0); ;
        _chime -= num;
        ObscuredPrefs.SetLong(tag, _chime);
        ObscuredPrefs.Save();
    }
    public void CountPlus(string tag, int num)
    {
        int _chime = ObscuredPrefs.GetInt(tag, 0);
        _chime += num;
        ObscuredPrefs.SetInt(tag, _chime);
        ObscuredPrefs.Save();
    }
    public void CountSub(string tag, int num)
    {
        int _chime = ObscuredPrefs.GetInt(tag, 0);
        _chime -= num;
        ObscuredPrefs.SetInt(tag, _chime);
        ObscuredPrefs.Save();
    }
    /// <summary>
    /// Overwrites the stored value rather than adding to it.
    /// </summary>
    public void GPGSChange(string name, int num)
    {
        ObscuredPrefs.SetInt(name, num);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Each toggle flips its flag, swaps the icon (index 1 off, index 0 on) and saves the new state
    /// at once, so Start shows the same state on the next launch.
    /// </summary>
    public void MoveOnOff()
    {
        if (isMoveOnOff == true)
        {
            isMoveOnOff = false;
            moveOnOffImg.sprite = moveOnOffSp[1];
        }
        else if (isMoveOnOff == false)
        {
            isMoveOnOff = true;
            moveOnOffImg.sprite = moveOnOffSp[0];
        }
        ObscuredPrefs.SetBool("MOVEONOFF", isMoveOnOff);
        ObscuredPrefs.Save();
    }
    public void PlusOnOff()
    {
        if (isPlusOnOff == true)
        {
            isPlusOnOff = false;
            plusOnOffImg.sprite = plusOnOffSp[1];
        }
        else if (isPlusOnOff == false)
        {
            isPlusOnOff = true;
            plusOnOffImg.sprite = plusOnOffSp[0];
        }
        ObscuredPrefs.SetBool("PLUSONOFF", isPlusOnOff);
        ObscuredPrefs.Save();
    }
    public void FoodAutoOnOff()
    {
        if (isFoodAutoOnOff == true)
        {
            isFoodAutoOnOff = false;
            foodAutoOnOffImg.sprite = foodAutoOnOffSp[1];
        }
        else if (isFoodAutoOnOff == false)
        {
            isFoodAutoOnOff = true;
            foodAutoOnOffImg.sprite = foodAutoOnOffSp[0];
        }
        ObscuredPrefs.SetBool("FOODAUTOONOFF", isFoodAutoOnOff);
        ObscuredPrefs.Save();
    }
    /// <summary>
    /// Turning cupid off is immediate, but turning it on only opens a confirmation panel and saves
    /// the unchanged off state; CupidOnPanelBtn does the actual switch-on.
    /// </summary>
    public void CupidOnOff()
    {
        if (isCupidOnOff == true)
        {
            isCupidOnOff = false;
            cupidOnOffImg.sprite = cupidOnOffSp[1];
        }
        else if (isCupidOnOff == false)
        {
            cupidOnPanel.SetActive(true);
        }
        ObscuredPrefs.SetBool("CUPIDONOFF", isCupidOnOff);
        ObscuredPrefs.Save();
    }
    /// <summary>
    /// Confirms the cupid switch-on from the panel, saves it, and closes every panel through PN.
    /// </summary>
    public void CupidOnPanelBtn()
    {
        isCupidOnOff = true;
        cupidOnOffImg.sprite = cupidOnOffSp[0];
        ObscuredPrefs.SetBool("CUPIDONOFF", isCupidOnOff);
        ObscuredPrefs.Save();
        PN.AllPanelActiveFalse();
    }
    #endregion
    #region 하트 짝꿍 둘기 합치기 이펙트
    /// <summary>
    /// Collects each dove's type number, sorts them ascending, and merges the first type that has
    /// two instances, so the cheapest pair is always chosen first; the last type, DOVE60, never
    /// pairs.
    /// </summary>
    public void DoveList()
    {
        if (isCupidOnOff == false)
        {
            return;
        }
        List<int> listname = new List<int>();
        if (doveCount == 0)
        {
            return;
        }
        else
        {
            foreach (GameObject dove in doveList)
            {
                // Tag parsing: "DOVE7" (five characters) reads from index 4 to the end, giving 7,
                // while longer tags such as "DOVE12" read exactly two digits from index 4.
                if (dove.tag.Length > 5)
                {
                    listname.Add(int.Parse(dove.tag.Substring(4, 2)));
                }
                else
                {
                    listname.Add(int.Parse(dove.tag.Substring("DOVE".Length)));
                }
            }
            listname.Sort();

            for (int a = 0; a < listname.Count; a++)
            {
                int i = 0;
                // The match counter restarts for each type; the sorted list holds one entry per
                // dove, so a type with several doves is scanned again, but the first type to reach
                // two matches returns.
                foreach (GameObject check in doveList)
                {
                    if (check.tag == "DOVE" + listname[a] && check.tag != "DOVE60")
                    {
                        same[i] = check.gameObject;
                        i++;
                        if (i == 2)
                        {
                            // Range with int bounds gives 1 to 100, and the test is strictly less
                            // than, so cupidDoublePercent 10 lets draws 1 through 9 start a second
                            // merge of a different pair of the same or a later type.
                            if (UnityEngine.Random.Range(1, 100 + 1) < cupidDoublePercent)
                            {
                                DoveListDouble(same[0], same[1]);
                            }
                            isCupidStart = true;
                            // Marks both doves as in a merge on their DoveEat components before
                            // they are tweened together.
                            same[0].GetComponent<DoveEat>().isCupid = true;
                            same[1].GetComponent<DoveEat>().isCupid = true;

                            float randomX = UnityEngine.Random.Range(-pos.x + 1, pos.x - 1);
                            float randomY = UnityEngine.Random.Range(-3.5f, 3);
                            // DOKill stops any running tween on each dove so the one-second move
                            // to the shared meeting point is not overridden; the meeting point's Y
                            // range stays within -3.5 to 3.
                            same[0].transform.DOKill();
                            same[1].transform.DOKill();
                            same[0].transform.DOMove(new Vector2(randomX, randomY), 1.0f);
                            same[1].transform.DOMove(new Vector2(randomX, randomY), 1.0f);

                            GameObject heart = Instantiate(HeartPos, new Vector2(randomX, randomY), Quaternion.identity) as GameObject;
                            Destroy(heart, 1.0f);

                            // Passes the zero-based type index; the doves are removed only after
                            // the one-second delay, once the move tween has finished.
                            StartCoroutine(doveDelete(same, (listname[a] - 1), new Vector2(randomX, randomY)));
                            return;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same search as DoveList but skips the two doves already picked and fills same2, so a second
    /// pair can merge alongside the first without sharing objects.
    /// </summary>
    public void DoveListDouble(GameObject same0, GameObject same1)
    {
        if (isCupidOnOff == false)
        {
            return;
        }
        List<int> listname = new List<int>();
        if (doveCount == 0)
        {
            return;
        }
        else
        {
            foreach (GameObject dove in doveList)
            {
                if (dove.tag.Length > 5)
                {
                    listname.Add(int.Parse(dove.tag.Substring(4, 2)));
                }
                else
                {
                    listname.Add(int.Parse(dove.tag.Substring("DOVE".Length)));
                }
            }
            listname.Sort();

            for (int a = 0; a < listname.Count; a++)
            {
                int i = 0;
                foreach (GameObject check in doveList)
                {
                    if (check.tag == "DOVE" + listname[a] && check.tag != "DOVE60")
                    {
                        if (check != same0 && check != same1)
                        {
                            same2[i] = check.gameObject;
                            i++;
                            if (i == 2)
                            {
                                isCupidStart = true;
                                same2[0].GetComponent<DoveEat>().isCupid = true;
                                same2[1].GetComponent<DoveEat>().isCupid = true;

                                float randomX = UnityEngine.Random.Range(-pos.x + 1, pos.x - 1);
                                float randomY = UnityEngine.Random.Range(-3.5f, 3);
                                same2[0].transform.DOKill();
                                same2[1].transform.DOKill();
                                same2[0].transform.DOMove(new Vector2(randomX, randomY), 1.0f);
                                same2[1].transform.DOMove(new Vector2(randomX, randomY), 1.0f);

                                GameObject heart = Instantiate(HeartPos, new Vector2(randomX, randomY), Quaternion.identity) as GameObject;
                                Destroy(heart, 1.0f);


                                StartCoroutine(doveDelete(same2, (listname[a] - 1), new Vector2(randomX, randomY)));
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// Runs one second after a pair is chosen: it drops both doves' yield from second, plays the
    /// cupid sound, removes them from doveList and from DM, then hands the type index and meeting
    /// point to DM.
    /// </summary>
    IEnumerator doveDelete(GameObject[] sameArr, int dovePrefab, Vector2 dovePos)
    {
        yield return new WaitForSeconds(1.0f);
        SecondCoin(false, dovePrefab);
        SM.Cupid();
        doveList.Remove(sameArr[0].gameObject);
        doveList.Remove(sameArr[1].gameObject);
        DM.RemoveDove(sameArr[0].gameObject);
        DM.RemoveDove(sameArr[1].gameObject);
        bool isFireDove = ObscuredPrefs.GetBool("ISFIREDOVE", false);
        // With ISFIREDOVE set, DM.FireDove is tried first and the normal NewDove path is used only
        // when it returns false.
        if (isFireDove)
        {
            if (!DM.FireDove(dovePrefab, dovePos))
            {
                DM.NewDove(dovePrefab, heartPrefab, dovePos);
            }
        }
        else
        {
            DM.NewDove(dovePrefab, heartPrefab, dovePos);
        }

    }
    /// <summary>
    /// Records a newly unlocked dove from its tag: it reveals that collection slot, stores the
    /// number under GPGSDOVECOUNT, opens the popup with its name, text and yield, and hides the
    /// tutorial while the popup is up.
    /// </summary>
    public void DogamSet(string tag)
    {
        int i = 0;
        if (tag.Length > 5)
        {
            i = int.Parse(tag.Substring(4, 2));
        }
        else
        {
            i = int.Parse(tag.Substring("DOVE".Length));
        }

        nowDoveCount = i;
        GPGSChange("GPGSDOVECOUNT", nowDoveCount);
        dogamImage[i - 1].gameObject.SetActive(true);
        dogamText[i - 1].text = i + ". " + doveName[i - 1];
        dogamBackImage[i - 1].raycastTarget = true;
        dogamPopup.SetActive(true);

        dogamPopupNameText.text = i + ". " + doveName[i - 1];
        dogamPopupExText.text = doveEx[i - 1];
        dogamPopupCoinText.text = "획득 깃털 : " + StringUnit(doveBuyPrice[i - 1]);
        // Hides every popup picture first so only the selected dove's image remains visible.
        for (int a = 0; a < dogamPopupImage.Length; a++)
        {
            dogamPopupImage[a].gameObject.SetActive(false);
        }
        dogamPopupImage[i - 1].gameObject.SetActive(true);
        TutorialCreate(false);
        if (nowDoveCount >= 15)
        {
            secondText.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Reveals each collection entry whose BOOLDOVE flag is stored; because the loop runs in
    /// ascending order, nowDoveCount ends as the highest unlocked number.
    /// </summary>
    void DogamCreate()
    {
        for (int i = 0; i < dovePrefab.Length; i++)
        {
            bool prefBool = ObscuredPrefs.GetBool("BOOLDOVE" + (i + 1).ToString(), false);
            if (prefBool)
            {
                dogamImage[i].gameObject.SetActive(true);
                dogamText[i].text = (i + 1) + ". " + doveName[i];
                dogamBackImage[i].raycastTarget = true;
                nowDoveCount = i + 1;
            }
        }
    }
    /// <summary>
    /// The argument is the one-based dove number, so 1 shows index 0 of every table.
    /// </summary>
    public void DogamPopup(int tag)
    {
        dogamPopup.SetActive(true);
        dogamPopupNameText.text = tag + ". " + doveName[tag - 1];
        dogamPopupExText.text = doveEx[tag - 1];
        dogamPopupCoinText.text = "획득 깃털 : " + StringUnit(doveBuyPrice[tag - 1]);
        for (int a = 0; a < dogamPopupImage.Length; a++)
        {
            dogamPopupImage[a].gameObject.SetActive(false);
        }
        dogamPopupImage[tag - 1].gameObject.SetActive(true);
    }
    /// <summary>
    /// Closing the popup calls TutorialCreate again, which either shows the tutorial or starts the
    /// tip timer.
    /// </summary>
    public void DogamPanelActive()
    {
        dogamPopup.SetActive(false);
        TutorialCreate();
    }
    #region Fail
    private Color newColor = new Color(0.19607843137254902f, 0.19607843137254902f, 0.19607843137254902f, 1);
    /// <summary>
    /// Each Fail coroutine flashes its label red twice over 0.3 seconds and always ends on its
    /// normal colour; callers have to run it through StartCoroutine.
    /// </summary>
    public IEnumerator CoinFail()
    {
        coinText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        coinText.color = newColor;
        yield return new WaitForSeconds(0.1f);
        coinText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        coinText.color = newColor;
    }
    public IEnumerator DiaFail()
    {
        diaText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        diaText.color = newColor;
        yield return new WaitForSeconds(0.1f);
        diaText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        diaText.color = newColor;
    }
    public IEnumerator DoveFail()
    {
        doveCountTxt.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        doveCountTxt.color = newColor;
        yield return new WaitForSeconds(0.1f);
        doveCountTxt.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        doveCountTxt.color = newColor;
    }
    public IEnumerator FoodFail()
    {
        foodText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        foodText.color = Color.white;
        yield return new WaitForSeconds(0.1f);
        foodText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        foodText.color = Color.white;
    }
    #endregion
    #region Other
    /// <summary>
    /// Public entry point so other components can start a new egg timer.
    /// </summary>
    public void StartEgg()
    {
        StartCoroutine(EggCreate());
    }
    /// <summary>
    /// Waits EGGCOOLTIME (default 100) minus eggTimeMinus seconds; for example 100 minus 15 from
    /// abilities 3 and 25 waits 85. If an egg is already showing nothing happens, so only one egg
    /// is on screen at a time.
    /// </summary>
    public IEnumerator EggCreate()
    {
        eggCoolTime = ObscuredPrefs.GetInt("EGGCOOLTIME", 100);
        eggCoolTime -= eggTimeMinus;
        yield return new WaitForSeconds(eggCoolTime);
        if (isEgg == false)
        {
            isEgg = true;
            float randX = UnityEngine.Random.Range(-pos.x + 1, pos.x - 1);
            float randY = UnityEngine.Random.Range(-3.5f, 3);
            eggTr.position = new Vector2(randX, randY);
            eggPrefab.SetActive(true);
        }
    }

    /// <summary>
    /// Stored TUTORIAL steps 0 to 5 show the tutorial panel; later steps start the tip timer only
    /// if the panel is not already visible. With isTuto false the panel is always hidden
    /// afterwards, and from step 5 on a tip timer is started.
    /// </summary>
    public void TutorialCreate(bool isTuto = true)
    {
        int tutorial = ObscuredPrefs.GetInt("TUTORIAL", 0);
        if (tutorial >= 0 && tutorial < 6)
        {
            tutoActive.SetActive(true);
        }
        else if (!tutoActive.activeSelf)
        {
            StartCoroutine(Tip());
        }
        if (!isTuto)
        {
            tutoActive.SetActive(false);
            if (tutorial >= 5)
                StartCoroutine(Tip());

        }
    }
    /// <summary>
    /// After 45 seconds the tutorial panel reappears as a tip, unless the collection popup is open
    /// at that moment.
    /// </summary>
    IEnumerator Tip()
    {
        yield return new WaitForSeconds(45.0f);
        if (!dogamPopup.activeSelf)
            tutoActive.SetActive(true);
    }
    #endregion
    #region 애드몹 배너 카운트
    /// <summary>
    /// Does nothing once either stored purchase flag is set. Otherwise every tenth call shows an ad
    /// and counts it; on the tenth call after ten shown ads, the BOLAD panel appears instead of an
    /// ad and both counters start over.
    /// </summary>
    public void AdMobCount()
    {
        if (ObscuredPrefs.GetBool("INAPPBUYNOADS", false) == true || ObscuredPrefs.GetBool("INAPPBUYMUTANTDOVE", false) == true)
        {
            return;
        }
        adCount++;
        if (adCount >= 10)
        {
            adCount = 0;
            if (BOLadCount >= 10)
            {
                BOLadCount = 0;
                BOLAD.SetActive(true);
            }
            else
            {
                AD.AddmobShow();
                BOLadCount++;
            }
        }
    }
    /// <summary>
    /// Opens an external store page in the system browser.
    /// </summary>
    public void BOLLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.eldalin.boomerang");
    }
    #endregion
    #region Ability
    /// <summary>
    /// One flag per dove type, created in Awake with the length of doveBuyPrice.
    /// </summary>
    public ObscuredBool[] isAbility;
    [HideInInspector]

    public float factoryPercent;//공장 능력 옵션
    /// <summary>
    /// Applies the bonus for one ability number by adding to the shared fields other components
    /// read; most cases add, so applying a case twice stacks it, while cases 20 and 46 set fixed
    /// values. Numbers with no case, such as 1, 29 and 55 to 57, do nothing.
    /// </summary>
    public void AbilitySwitch(int doveNum)
    {
        switch (doveNum)
        {
            case 2:
                coinPlus = coinPlus + 1;
                break;
            case 3:
                eggTimeMinus = eggTimeMinus + 5;
                break;
            case 4:
                maxCountPlus = maxCountPlus + 1;
                DoveCountText();
                break;
            case 5:
                // Raises the ad-bonus duration and refreshes the ad timer text, which shows the
                // stored countdown or the new adsDouble when none is stored.
                adsDouble = adsDouble + 120;
                UA.TextCreate(0, ObscuredPrefs.GetInt("ADSTIMECOUNT" + 0, adsDouble));
                break;
            case 6:
                adsDia = adsDia + 1;
                UA.TextCreate(1, ObscuredPrefs.GetInt("ADSTIMECOUNT" + 1, 300));
                break;
            case 7:
                mimicPercent = mimicPercent + 10;
                break;
            case 8:
                eggCoin = eggCoin + 10;
                break;
            case 9:
                coinPlus = coinPlus + 5;
                break;
            case 10:
                mutantPercent = mutantPercent - 40;
                break;
            case 11:
                // Each of the seven price-cut cases adds 0.05 and redraws every buy button through
                // DB, so all seven together reach 0.35.
                doveBuyMinus = doveBuyMinus + 0.05f;
                for (int i = 0; i < dovePrefab.Length; i++)
                {
                    DB.DoveBuyText(i);
                }
                break;
            case 12:
                maxCountPlus = maxCountPlus + 1;
                DoveCountText();
                break;
            case 13:
                eggDiaPercent = eggDiaPercent + 10;
                break;
            case 14:
                mimicPercent = mimicPercent + 10;
                break;
            case 15:
                foodAutoMinus = foodAutoMinus + 10;
                break;
            case 16:
                mutantPercent = mutantPercent - 60;
                break;
            case 17:
                mimicCoolTime = mimicCoolTime + 10;
                break;
            case 18:
                hamsterPercent = hamsterPercent + 2;
                break;
            case 19:
                adsDouble = adsDouble + 180;
                UA.TextCreate(0, ObscuredPrefs.GetInt("ADSTIMECOUNT" + 0, adsDouble));
                break;
            case 20:
                beaverTimePlus = 7;
                break;
            case 21:
                foodPercent = foodPercent + 1;
                break;
            case 22:
                coinPlus = coinPlus + 10;
                break;
            case 23:
                foodPercent = foodPercent + 1;
                break;
            case 24:
                cupidMinus = cupidMinus + 5;
                break;
            case 25:
                eggTimeMinus = eggTimeMinus + 10;
                break;
            case 26:
                coinPlus = coinPlus + 15;
                break;
            case 27:
                doveBuyMinus = doveBuyMinus + 0.05f;
                for (int i = 0; i < dovePrefab.Length; i++)
                {
                    DB.DoveBuyText(i);
                }
                break;
            case 28:
                hamsterPercent = hamsterPercent + 2;
                break;
            case 30:
                coinPlus = coinPlus + 30;
                break;
            case 31:
                doveBuyMinus = doveBuyMinus + 0.05f;
                for (int i = 0; i < dovePrefab.Length; i++)
                {
                    DB.DoveBuyText(i);
                }
                break;
            case 32:
                maxCountPlus = maxCountPlus + 3;
                DoveCountText();
                break;
            case 33:
                hamsterPercent = hamsterPercent + 3;
                break;
            case 34:
                allCoolTime = allCoolTime + 5;
                break;
            case 35:
                coinPlus = coinPlus + 60;
                break;
            case 36:
                doveBuyMinus = doveBuyMinus + 0.05f;
                for (int i = 0; i < dovePrefab.Length; i++)
                {
                    DB.DoveBuyText(i);
                }
                break;
            case 37:
                eggTimeMinus = eggTimeMinus + 20;
                break;
            case 38:
                mimicPercent = mimicPercent + 10;
                break;
            case 39:
                doveBuyMinus = doveBuyMinus + 0.05f;
                for (int i = 0; i < dovePrefab.Length; i++)
                {
                    DB.DoveBuyText(i);
                }
                break;
            case 40:
                eggDiaPercent = eggDiaPercent + 10;
                break;
            case 41:
                foodPercent = foodPercent + 1;
                break;
            case 42:
                cupidDoublePercent = cupidDoublePercent + 10;
                break;
            case 43:
                maxCountPlus = maxCountPlus + 3;
                DoveCountText();
                break;
            case 44:
                doveBuyUpPercent = doveBuyUpPercent + 5;
                break;
            case 45:
                autoFoodDoublePercent = autoFoodDoublePercent + 10;
                break;
            case 46:
                beaverEatSpeed = 0.08f;
                break;
            case 47:
                eggCoin = eggCoin + 100;
                break;
            case 48:
                doveBuyMinus = doveBuyMinus + 0.05f;
                for (int i = 0; i < dovePrefab.Length; i++)
                {
                    DB.DoveBuyText(i);
                }
                break;
            case 49:
                mimicPercent = mimicPercent + 10;
                break;
            case 50:
                mimicCoolTime = mimicCoolTime + 15;
                break;
            case 51:
                doveBuyMinus = doveBuyMinus + 0.05f;
                for (int i = 0; i < dovePrefab.Length; i++)
                {
                    DB.DoveBuyText(i);
                }
                break;
            case 52:
                adsDia = adsDia + 1;
                UA.TextCreate(1, ObscuredPrefs.GetInt("ADSTIMECOUNT" + 1, 300));
                break;
            case 53:
                doveBuyUpPercent = doveBuyUpPercent + 5;
                break;
            case 54:
                autoFoodDoublePercent = autoFoodDoublePercent + 10;
                break;
            case 58:
                doveBuyUpPercent = doveBuyUpPercent + 5;
                break;
            case 59:
                foodAutoMinus = foodAutoMinus + 4;
                autoFoodDoublePercent = autoFoodDoublePercent + 10;
                break;
            case 60:
                minigameTime = minigameTime + 5;
                // Unlike the other bonuses, the minigame time is also saved, under MINIGAMETIME2.
                ObscuredPrefs.SetFloat("MINIGAMETIME2", (float)minigameTime);
                ObscuredPrefs.Save();
                break;
            default:
                break;
        }
        #endregion

    }
    /// <summary>
    /// Writes each dove's current position under DOVE{n}POS{index}, counting the index per type in
    /// doveList order, which matches the keys DoveCreate reads back on the next load.
    /// </summary>
    public void DovePosSave()
    {
        for (int i = 0; i < dovePrefab.Length; i++)
        {
            int tag = 0;
            foreach (GameObject check in doveList)
            {
                if (check.tag == "DOVE" + (i + 1))//DOVE + 1 ==check.tag
                {
                    ObscuredPrefs.SetVector2(check.tag + "POS" + tag, check.transform.position);
                    ObscuredPrefs.Save();
                    tag++;
                }
            }
        }
    }

    public CanvasGroup warning;
    public Text warningText;
    /// <summary>
    /// Killing the running fade first lets a new message restart at full opacity before fading out
    /// over one second.
    /// </summary>
    public void WarningPanel(string txt)
    {
        warning.DOKill();
        warningText.text = txt;
        warning.alpha = 1;
        warning.DOFade(0, 1);
    }
}
