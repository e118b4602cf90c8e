/*
 * Runs the dogam view of doves, with each dove known by a 1-based number. Awake fills the name,
 * description and ability arrays, where index i is dove i+1. Start reads each saved MUTANTOPEN
 * flag to set PF.isAbility and unlock that entry's UI. It gives the one-time first reward once the
 * tutorial is finished. The popup methods remember the shown dove in nowDogamDove. DoveChangeBtn
 * uses that number to flip the saved MUTANTDOVE flag and swap sprites on live doves that carry the
 * matching tag.
 */
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;

public class MutantDove : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the tab for the dove panel and index 1 is the tab for the mutant panel, as
    /// PanelChange shows. The gray one marks the selected tab.
    /// </summary>
    public Image[] BtnArr;
    /// <summary>
    /// Holds each button's original color, captured in Start, so BtnColor can restore them before
    /// one tab is grayed.
    /// </summary>
    Color[] btnColor;

    /*dogam*/
    public GameObject dogamPanel;
    ScrollRect dogamScroll;
    public RectTransform RdovePanel;
    public RectTransform RmutantPanel;
    public GameObject abilityBtn;
    public GameObject abilityPanel;
    public Text abilityText;

    /// <summary>
    /// These sprite arrays are indexed by dove number minus one. The 0 and 1 arrays supply the
    /// dove_0 and dove_1 renderers of each DoveEat.
    /// </summary>
    public Sprite[] doveImage0;
    public Sprite[] doveImage1;
    public Sprite[] mutantImage0;
    public Sprite[] mutantImage1;
    /// <summary>
    /// These UI arrays are indexed by dove number minus one and need at least PF.dovePrefab.Length
    /// entries for DogamCreate.
    /// </summary>
    public Image[] dogamBackImage;
    public Image[] dogamImage;
    public Text[] dogamText;
    /// <summary>
    /// These three arrays are public, but Awake overwrites them, so any values set in the inspector
    /// are replaced.
    /// </summary>
    public string[] doveName;
    public string[] doveEx;
    public string[] doveAbility;
    /*dogam*/

    public GameObject mutantDogamPopup;
    public GameObject[] mutantDogamPopupImage;
    public Text mutantDogamPopupNameText;
    public Text mutantDogamPopupExText;
    public Text mutantDogamPopupAbilityText;
    public Text mutantChangeBtnText;

    /// <summary>
    /// Holds the 1-based number of the dove last shown in the popup, and is 0 until a popup opens.
    /// The change button and its saved key depend on it.
    /// </summary>
    ObscuredInt nowDogamDove;
    DoveEat DE;
    Prefs PF;

    void Awake()
    {
        // PF and the text arrays are set in Awake, so they are ready before Start calls
        // DogamCreate.
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();

        nowDogamDove = 0;

        // Sixty names in six rows of ten; entry i is shown as "(i+1). name".
        doveName = new string[] {
            "전통둘기","빽둘기","오리둘기","Bee둘기","산타둘기","조로둘기","샤워둘기","칼잡이둘기","거지둘기","우주둘기",
            "알파고둘기","한글둘기","훌라후프둘기","유령둘기","조교둘기","빗살무늬둘기","어린왕자둘기","절규둘기","둘봇","오락기둘기",
            "교통정리둘기","HotDog둘기","사과나무둘기","호박둘기","우체통둘기","지폐둘기","연구원둘기","빌딩둘기","천사둘기","달님둘기",
            "진화공룡둘기","침대둘기","우유둘기","생활계획둘기","세탁기둘기","비행기둘기","스탠드둘기","선풍기둘기","샴푸둘기","치즈스틱둘기",
            "달둘기","팝콘머신둘기","미스둘기","아이스콘둘기","솜사탕둘기","금고둘기","거북둘기","트로피둘기","학종이둘기","가위둘기",
            "볼링핀둘기","계산기둘기","나침판둘기","태양둘기","인형뽑기둘기","하프둘기","슬롯머신둘기","휴지통둘기","퍼즐둘기","복주머니둘기"
        };

        // Descriptions are matched to doveName by index. The first one also carries a rich-text
        // color tag that Text renders.
        doveEx = new string[] {
            "한국의 미를 담은 전통둘기\n<color=#4754D7FF>[변종둘기] 둘기에게 능력이 생겼어요!\n둘기를 합치면 변종둘기가 나타납니다!</color>",
            "뭐든지 담을 수 있을 거 같은 빽을 든 둘기",
            "꿱…? 구구… 오리인 척 하는 둘기",
            "아무거나 먹지 않는다. 유기농 꿀을 찾아다니는 Bee둘기",
            "구구 잘 우는 둘기에게 선물을 주는 산타둘기",
            "힘없고 착한 사람들을 돕는다. 신분을 감추기 위해 검은 복면을 쓰고 다닌다.",
            "최고급 샤워기를 달았다. 수압이 끝내준다.",
            "신속 정확하게 뭐든 썰어버리는 주방의 전설 칼잡이 둘기",
            "나도 모르게 한 푼 두 푼 주고 싶은 둘기다… 마성의 매력을 가졌다.",
            "드디어 우주 최초로 태양 탐사를 마친 둘기가 탄생했다!!",
            "알파고를 조종하는 엄청난 인공지능 둘기",
            "기역니은 디귿 이제는 한글도 배우기 시작했다.",
            "잘록한 둘기 허리를 원하신다면! 지금 당장 훌라후프를 돌려보세요!!",
            "하나둘. 유령에 씐 둘기가 늘어난다…. 꺅!!!!!!!!!!",
            "유격훈련의 꽃! 8번 온몸 비틀기 99회 실시!! 구!!",
            "신석기 시대를 상징하는 유물 중 하나인 빗살무늬토기에 숨어든 둘기",
            "둘기왕국의 귀여움의 상징!! 모두의 사랑을 받는다.",
            "뭉구가 그린 걸작 절규하는 둘기의 모습을 생생히 담았다.",
            "둘기랜드의 평화를 지키는 둘봇으로 재탄생했다!! 도와줘요 둘봇~~~!!",
            "역시 게임은 동전 넣고 온 손가락을 사용해서 다라락다 연타치는 게 제맛!",
            "삑삑!!! 무단횡단 금지입니다!!! 아직 신호 안 바뀌었으니 기다리세요!!",
            "핫핫 뜨거운 강아지를 훈련한 둘기. 산책도 능수능란하다.",
            "아주 달고 맛좋은 사과가 왔어요~ 사과 떨어지니 머리 조심하세요.",
            "할로윈 파티 때 호박 분장을 했다가 호박 안에 갇혀버린 둘기",
            "청구서가 아닌 러브레터를 담았다. 사랑이 널리 널리 퍼지길..",
            "신권 9999원 지폐에는 역시! 둘기대왕이 선정되었다. 경축",
            "폭탄을 개발하다 연구원으로 뽑혔다. 어떤 신종 폭탄이 나올지 기대된다.",
            "24시간 불이 켜져 있는 야근의 대명사. 야근시킬 거면 야근수당 주세요",
            "천사둘기를 본다면 운수대통!! 좋은 일이 일어날 거예요!",
            "달님둘기를 보고 있으면 하루의 피곤함이 싹 사라진다.",
            "간지러워서 보니!! 뿔도 나고!! 날개도 달리고!! 짱 멋있다!!",
            "흔들림이 있는 침대. 둘기표 침대 *불량 아님",
            "한 모금 마시는 순간. 달콤함이 입안을 사로잡았다… 너무 맛있어",
            "이번 방학에는! 반드시 계획표대로 실천할 거야!!",
            "우수한 세탁력을 자랑하는 구구!!세탁!! 건조, 살균 기능탑재",
            "이륙합니다~!! 비둘기키우기게임 비행기모드로 실행해주세요~!!",
            "둘기들이들이 밤에 쫄 때 인기 만점인 스탠드 둘기",
            "쪼기에 최적화된 둘기 미친 듯이 쪼아댄다. *멀미가 날 수 있음.",
            "모자를 오래 써서 냄새가 날 땐!! 향기로운 999 샴푸가 필수",
            "모짜렐라 치즈가 듬뿍! 들어가 있는 치즈스틱둘기",
            "전래동화에 나오는 달 토끼는 둘기인 것으로 밝혀졌다.",
            "둘기들에게 최고 인기인 팝콘을 대량 생산할 수 있다.",
            "미스둘기 진 출신 그녀의 손 키스 한방이면 모든 둘기들이 넘어온다",
            "둘스타그램에 올리려고 사진 찍다가 떨어져 버렸다...",
            "구름둘기가 떨어지다 설탕과 만나 솜사탕이 되었다.",
            "아무도 믿지 못한 둘기는 금고를 장만하지만, 금고도 믿지 못해 금고가 되어버렸다.",
            "오래 살 수 있는 방법을 궁리하다 거북이가 되었다. 장수를 얻고 속도를 잃었다.",
            "평화대회에서 우승한 둘기에게 주는 평화의 상징 비둘기 트로피",
            "둘기를 9999마리 접으면 소원이 이뤄진다고 한다!",
            "가위에 자주 눌릴 때 가위둘기를 안고 자면 눌리지 않는다.",
            "볼링 초보도 스트라이크 할 수 있는 초보용 볼링핀",
            "어릴 적부터 계산영재였던 둘기가 계산기가 되어버렸다.",
            "나침판둘기가 가리키는 곳은 먹이가 있는 곳이다.",
            "태초에 어두운 우주에 이 둘기가 있었다. 지금은 어떤 둘기보다 뜨겁게 타고 있다.",
            "열심히 연마한 회오리치기 기술을 써먹어볼까!?",
            "죄송할 일없는 흥이 깨지지 않는 하프둘기",
            "9 9 9를 맞춰서 잭팟을 노려보세요~!!",
            "쓰레기를 조심히 버려주세요. 세게 버리시면 너무 어지러워요.",
            "한 조각 한 조각을 소중하게 맞추다 보면 퍼즐둘기가 완성된다.",
            "복주머니 둘기를 가지고 있으면 복이 들어온다고 한다."
        };

        // This is only display text for the popup. The code that applies abilities goes through
        // PF.AbilitySwitch using the dove number.
        doveAbility = new string[] {
            "첫 변종둘기 획득 보너스 다이아 10개 지급 (1회)",
            "모든 비둘기의 획득 깃털 +1",
            "비둘기 알 쿨타임 5초 감소",
            "둘기 최대치 +1 증가",
            "깃털 2배 아이템 시간 2분 증가",
            "아이템창에 있는 광고 다이아 1개증가",
            "다이아상자에서 나오는 다이아 10%로 2배 획득",
            "비둘기알에서 나오는 깃털량 10% 증가",
            "모든 비둘기의 획득 깃털 +5",
            "변종 둘기 획득 확률 증가",
            "둘기 구매가격 5% 할인",
            "둘기 최대치 +1 증가",
            "비둘기알에서 나오는 다이아 10% 확률로 2개",
            "다이아상자에서 나오는 다이아 10%로 2배 획득",
            "자동 먹이 주기 쿨타임 10초 감소",
            "변종 둘기 획득 확률 증가",
            "다이아 상자 쿨타임 10초 감소",
            "햄스터 매직 확률 2% 증가",
            "깃털 2배 아이템 시간 3분 증가",
            "비버 타임 시간 증가",
            "먹이에서 더 좋은 둘기가 나올 확률 증가",
            "모든 비둘기의 획득 깃털 10증가",
            "먹이에서 더 좋은 둘기가 나올 확률 증가",
            "큐피트 쿨타임 5초 감소",
            "비둘기 알 쿨타임 10초 감소",
            "모든 비둘기의 획득 깃털 15 증가",
            "둘기 구매가격 5% 할인",
            "햄스터 매직 확률 2% 증가",
            "비버타임때 합치면 햄스터매직 확률 5% 증가",
            "모든 비둘기의 획득 깃털 30 증가",
            "둘기 구매 가격 5% 할인",
            "둘기 최대치 +3 증가",
            "햄스터 매직 확률 3% 증가",
            "모든 친구들 쿨타임 5초 감소",
            "모든 비둘기의 획득 깃털 60증가",
            "둘기 구매 가격 5% 할인",
            "비둘기 알 쿨타임 20초 감소",
            "다이아상자에서 나오는 다이아 10%로 2배 획득",
            "둘기 구매가격 5% 할인",
            "비둘기알에서 나오는 다이아 10% 확률로 2개",
            "먹이에서 더 좋은 둘기가 나올 확률 증가",
            "큐피트의 화살 10%로 2번 쏘기",
            "둘기 최대치 +3 증가",
            "둘기 구매시 5% 확률로 한 단계 상승한 둘기 등장",
            "자동 먹이 주기에서 10% 확률로 먹이 2번 주기",
            "비버타임 쪼는 시간 20% 감소",
            "비둘기 알에서 나오는 깃털 100% 증가",
            "둘기 구매 가격 5% 할인",
            "다이아상자에서 나오는 다이아 10%로 2배 획득",
            "다이아 상자 쿨타임 15초 감소",
            "둘기 구매 가격 5% 할인",
            "아이템창에 있는 광고 다이아 1개증가",
            "둘기 구매시 5% 확률로 한 단계 상승한 둘기 등장",
            "자동 먹이 주기에서 10% 확률로 먹이 2번 주기",
            "비둘기 알에서 50% 확률로 다이아가 더 자주 나옴",
            "먹이 감소없이 30% 확률로 한번 더 먹이주기",
            "햄스터 매직 발동시 20% 확률로 3단계 증가",
            "둘기 구매시 5% 확률로 한 단계 상승한 둘기 등장",
            "자동 먹이 주기 쿨타임 4초 감소\n자동 먹이 주기에서 10% 확률로 먹이 2번 주기",
            "미니게임 쿨타임 5초 증가"
        };
    }

    void Start()
    {
        // The ScrollRect is only used later by PanelChange to switch its content.
        dogamScroll = dogamPanel.GetComponent<ScrollRect>();
        DogamCreate();

        // Both flags default to true. The reward runs only when ISTUTO has been cleared and
        // ISTUTOMUTANT is still set. firstDove clears ISTUTOMUTANT, so the reward is given once.
        bool isTuto = ObscuredPrefs.GetBool("ISTUTO", true);
        bool isTutoMutant = ObscuredPrefs.GetBool("ISTUTOMUTANT", true);
        if (!isTuto && isTutoMutant)
        {
            firstDove();
        }

        // Colors are captured after firstDove, and button 0 is grayed to match the dove panel
        // being shown at start.
        btnColor = new Color[BtnArr.Length];

        for (int i = 0; i < BtnArr.Length; i++)
        {
            btnColor[i] = BtnArr[i].color;
        }

        BtnArr[0].color = Color.gray;


    }
  
    void BtnColor()
    {
        for (int i = 0; i < BtnArr.Length; i++)
        {
            BtnArr[i].color = btnColor[i];
        }
    }

    void firstDove()
    {
        PF.CountPlus("DIA", 10);
        PF.DiaCreate();
        ObscuredPrefs.SetBool("ISTUTOMUTANT", false);
        PF.isAbility[0] = true;
        // DogamCreate has just written the unlocked count to this key, so on a fresh save it goes
        // from 0 to 1.
        ObscuredPrefs.SetInt("GPGSMUTANT", ObscuredPrefs.GetInt("GPGSMUTANT", 0) + 1);     // 구글연동 변종 둘기 업적
        ObscuredPrefs.SetBool("MUTANTOPEN1", true);
        ObscuredPrefs.Save();
        // MUTANTOPEN1 is saved before this call because DogamSet only updates the UI.
        PF.MD.DogamSet(1);
    }

    /// <summary>
    /// Two tabs are never gray at once, because BtnColor restores every button before one is
    /// grayed.
    /// </summary>
    public void PanelChange(bool isdovePanel)     // 일반, 변종패널 전환
    {
        if (isdovePanel == true)
        {
            BtnColor();
            BtnArr[0].color = Color.gray;
            RdovePanel.gameObject.SetActive(true);
            RmutantPanel.gameObject.SetActive(false);
            // The ScrollRect content is pointed at the visible panel so scrolling moves it rather
            // than the hidden one.
            dogamScroll.content = RdovePanel;
        }

        else if (isdovePanel == false)
        {
            BtnColor();
            BtnArr[1].color = Color.gray;
            RdovePanel.gameObject.SetActive(false);
            RmutantPanel.gameObject.SetActive(true);
            dogamScroll.content = RmutantPanel;
        }
    }


    void DogamCreate()
    {
        // 둘기 잠금 숫자
        ObscuredInt automaitionNum = 0;

        // Dove i+1 is saved under "MUTANTOPEN"+(i+1), so index 0 reads MUTANTOPEN1.
        for (int i = 0; i < PF.dovePrefab.Length; i++)
        {
            // 잠금풀림(세이브)
            ObscuredBool automaition = ObscuredPrefs.GetBool("MUTANTOPEN" + (i + 1), false);
            // This is written for every index, so a locked dove sets false even if the flag was
            // true before.
            PF.isAbility[i] = automaition;

            if (automaition)
            {
                automaitionNum++;
                PF.AbilitySwitch(i + 1);
                dogamImage[i].gameObject.SetActive(true);
                dogamText[i].text = (i + 1) + ". " + doveName[i];
                // Only unlocked entries have their back image turned on for raycasts here. Locked
                // ones keep their scene setting.
                dogamBackImage[i].raycastTarget = true;
            }
        }

        // This overwrites the achievement count with the number unlocked, for example 2 when doves
        // 1 and 3 are unlocked.
        ObscuredPrefs.SetInt("GPGSMUTANT", automaitionNum);     // 구글연동 변종 둘기 업적
        ObscuredPrefs.Save();
    }


    /// <summary>
    /// tagArr is 1-based. This unlocks the entry's UI the same way DogamCreate does, then fills the
    /// popup like DogamPopup and calls TutorialCreate(false). It does not save MUTANTOPEN, so the
    /// caller must save that flag.
    /// </summary>
    public void DogamSet(int tagArr)
    {
        nowDogamDove = tagArr;

        dogamImage[tagArr - 1].gameObject.SetActive(true);
        dogamText[tagArr - 1].text = tagArr + ". " + doveName[tagArr - 1];
        dogamBackImage[tagArr - 1].raycastTarget = true;

        mutantDogamPopup.SetActive(true);
        mutantDogamPopupNameText.text = tagArr + ". " + doveName[tagArr - 1];
        mutantDogamPopupExText.text = doveEx[tagArr - 1];
        mutantDogamPopupAbilityText.text = "보유능력 : " + doveAbility[tagArr - 1];

        // Every popup image is hidden first so only the selected dove's image stays visible.
        for (int i = 0; i < mutantDogamPopupImage.Length; i++)
        {
            mutantDogamPopupImage[i].gameObject.SetActive(false);
        }

        mutantDogamPopupImage[tagArr - 1].gameObject.SetActive(true);

        // The button label follows the saved MUTANTDOVE flag for this dove, which defaults to
        // false.
        ObscuredBool changeDove = ObscuredPrefs.GetBool("MUTANTDOVE" + nowDogamDove, false);
        if (changeDove == false)
        {
            mutantChangeBtnText.text = "둘기변경";
        }
        else if (changeDove == true)
        {
            mutantChangeBtnText.text = "원래대로";
        }

        PF.TutorialCreate(false);
    }

    /// <summary>
    /// tag is 1-based, so a tag of 0 would index -1 and throw.
    /// </summary>
    public void DogamPopup(int tag)
    {
        nowDogamDove = tag;

        mutantDogamPopup.SetActive(true);
        mutantDogamPopupNameText.text = tag + ". " + doveName[tag - 1];
        mutantDogamPopupExText.text = doveEx[tag - 1];
        mutantDogamPopupAbilityText.text = "보유능력 : " + doveAbility[tag - 1];

        for (int i = 0; i < mutantDogamPopupImage.Length; i++)
        {
            mutantDogamPopupImage[i].gameObject.SetActive(false);
        }

        mutantDogamPopupImage[tag - 1].gameObject.SetActive(true);

        ObscuredBool changeDove = ObscuredPrefs.GetBool("MUTANTDOVE" + nowDogamDove, false);
        if (changeDove == false)
        {
            mutantChangeBtnText.text = "둘기변경";
        }
        else if (changeDove == true)
        {
            mutantChangeBtnText.text = "원래대로";
        }
    }

    public void DogamPanelActive()
    {
        mutantDogamPopup.SetActive(false);
        // This passes true, where DogamSet passes false when it opens the popup.
        PF.TutorialCreate(true);
    }

    public void DoveChangeBtn()
    {
        // The toggled value is saved before the sprites change, so doves created later can read
        // the same flag.
        ObscuredBool changeDove = ObscuredPrefs.GetBool("MUTANTDOVE" + nowDogamDove, false);

        if (changeDove == false)
        {
            changeDove = true;
            mutantChangeBtnText.text = "원래대로";
        }
        else if (changeDove == true)
        {
            changeDove = false;
            mutantChangeBtnText.text = "둘기변경";
        }

        ObscuredPrefs.SetBool("MUTANTDOVE" + nowDogamDove, changeDove);
        ObscuredPrefs.Save();

        // Only doves already in PF.doveList whose tag is "DOVE"+number are changed. For example,
        // nowDogamDove 3 matches tag "DOVE3" and uses mutantImage0[2] and mutantImage1[2].
        foreach (GameObject DoveObj in PF.doveList)
        {
            if (DoveObj.tag == "DOVE" + nowDogamDove)
            {
                // DE is a shared field that each matching dove overwrites in turn.
                DE = DoveObj.GetComponent<DoveEat>();

                if (changeDove)
                {
                    DE.dove_0.GetComponent<SpriteRenderer>().sprite = mutantImage0[nowDogamDove - 1];
                    DE.dove_1.GetComponent<SpriteRenderer>().sprite = mutantImage1[nowDogamDove - 1];
                }

                else if (!changeDove)
                {
                    DE.dove_0.GetComponent<SpriteRenderer>().sprite = doveImage0[nowDogamDove - 1];
                    DE.dove_1.GetComponent<SpriteRenderer>().sprite = doveImage1[nowDogamDove - 1];
                }
            }
        }
    }


    //변종 둘기능력
    public void AbilityPanel()
    {
        abilityPanel.SetActive(true);
    }

    public void AbilityPanelActiveFalse()
    {
        abilityPanel.SetActive(false);
    }

}
