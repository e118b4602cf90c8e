/*
 * Runs a timed tapping minigame: doves saved per type are spawned in Start, and each tap in
 * EatTouch adds their combined per-tap amount toward a stage target that grows 30% per cleared
 * stage. StartBtn runs the ReadyText countdown, which arms a 30-second clock and starts TimeCount;
 * EatTouch and TimeCount share isStart, isReady, isResult and playTime to decide which one ends
 * the round. A win calls ResultPanelSelect for a treasure or ten diamonds, then saves the next
 * stage in ObscuredPrefs. The result buttons reset the bars, and Update lets the pointer drag any
 * pressed 2D collider.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Paradise : MonoBehaviour
{
    public Collider2D touchUp;
    private Camera cm;
    /// <summary>
    /// Static, so every instance shares it; it is set when a press lands on a collider and cleared
    /// on release, and it gates dragging in Update.
    /// </summary>
    public static bool bMouseButtonDown = false;
    /// <summary>
    /// Top-right screen corner in world units, taken once in Start; DoveCreate uses it to bound the
    /// spawn positions.
    /// </summary>
    private Vector2 pos;

    public GameObject[] dovePrefab;
    public SpriteRenderer[] dovePrefabSp;
    /// <summary>
    /// Per spawned dove, the index of its prefab type, used to pick its sprites from dove0 and
    /// dove1.
    /// </summary>
    public int[] doveTag;
    public Sprite[] dove0;
    public Sprite[] dove1;
    public Transform[] eatAni;
    /// <summary>
    /// Number of doves spawned so far, and so the used length of dovePrefabSp, eatAni and doveTag.
    /// </summary>
    private int doveCount;
    public Text doveCountTxt;

    public Text diaText;
    public Text stageText;
    //둘기 이름
    string[] doveName;

    /// <summary>
    /// Sum of (type index + 1) over all spawned doves; e.g. two type-1 doves and one type-3 dove
    /// give 1 + 1 + 3 = 5.
    /// </summary>
    int damage = 0;//한번에 먹는 양
    int hitDamage = 0;//현재 스테이지 총 먹은 깃털
    /// <summary>
    /// Index of the current stage, loaded from FACTORYMAX; the stage number shown to the player is
    /// this plus one.
    /// </summary>
    int maxDamage = 0;
    /// <summary>
    /// Next slot in the dia pool, wrapped back to 0 once it reaches dia.Length.
    /// </summary>
    private ObscuredInt getDiaCount = 0;
    private ObscuredInt diaCount = 1;
    float playTime = 0;//시작시 30초
    /// <summary>
    /// Timer bar width per second of play, set in Start.
    /// </summary>
    float maxTime;
    public RectTransform[] bar;
    public Text[] barText;
    /// <summary>
    /// Feathers needed to clear the current stage; see BarValueCalculation.
    /// </summary>
    long barValue;

    public GameObject infoPanel;
    public Text infoText;
    public RectTransform infoSize;
    public GameObject resultPanelSuccess;
    public Text resultTextSuccess;

    public GameObject resultPanelFail;
    public Text resultTextFail;

    public Image resultImg;
    public Sprite[] resultSp;
    public Text resultText;
    string[] treasureName;
    /// <summary>
    /// Set by ResultPanelSelect; true means the cleared stage gave a treasure, so ResultBtn grants
    /// no diamonds.
    /// </summary>
    bool isJewelry;

    public Transform[] diaStartPos;
    public Transform diaFinishPos;
    public GameObject[] dia;

    public Button startBtn;
    /// <summary>
    /// isReady spans the countdown and the round, isStart only the timed round, and isResult an
    /// open result panel; together they block restarts and decide whether a tap warns.
    /// </summary>
    bool isStart = false;
    bool isReady = false;
    bool isResult = false;
    public Text[] readyText;
    public CanvasGroup warning;
    public Text warningText;
    MiniGameSoundManager msm;
    // Start is called before the first frame update
    void Start()
    {
        cm = Camera.main;
        pos = cm.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        msm = cm.GetComponent<MiniGameSoundManager>();

        // The stage must be loaded before the target is computed and before BarTextCreate prints
        // it.
        maxDamage = ObscuredPrefs.GetInt("FACTORYMAX", 0);
        BarValueCalculation(maxDamage);
        // 730 is the full bar width and 30 the seconds per round, so about 24.33 width units per
        // second.
        maxTime = 730f / 30f;//한칸당 값
        // Sized for 50 doves; DoveCreate fills these slots in order, advancing doveCount.
        dovePrefabSp = new SpriteRenderer[50];
        eatAni = new Transform[50];
        doveTag = new int[50];

        isStart = false;
        isReady = false;
        isResult = false;
        isJewelry = false;

        treasureName = new string[] { "깃털펜", "화살", "빗자루", "깃털 베개",
            "카우보이 모자", "둘기털 패딩", "가면", "깃털넥타이", "나이깃 농구화"};

        // ArrCreate must run before DoveCreate, which reads doveName for the info panel.
        ArrCreate();
        DoveCreate();
        DiaCreate();
        BarTextCreate();
    }
    /// <summary>
    /// Indexed by dove type, matching prefab index i in DoveCreate.
    /// </summary>
    void ArrCreate()
    {
        doveName = new string[] {"둘기", "백둘기", "닭둘기", "비둘기", "눈둘기", "도둑둘기",
        "반신욕둘기", "쉐프둘기", "둘기대왕" ,"부스터둘기","체스둘기", "숫자둘기", "근육둘기", "지니둘기", "행군둘기",
        "스핑크스둘기","프린세스둘기","둘나리자","로봇둘기","조이스틱둘기", "신호등둘기", "핫도그둘기", "화분둘기", "당근둘기", "맨홀둘기",
        "동전둘기","폭탄둘기","비상구둘기","산신령둘기","햇님둘기", "아기공룡둘기","베개둘기","바나나둘기","시계둘기","빨래둘기", "헬리콥터둘기",
        "전구둘기","부채둘기","모자둘기","립스틱둘기", "별똥별둘기","팝콘둘기","신사둘기","하드둘기","구름둘기", "자물쇠둘기","소라둘기",
        "메달둘기","종이배둘기","커터칼둘기","셔틀콕둘기", "함수둘기","자석둘기","지구둘기","뽑기둘기","드럼둘기","복권둘기","휴지둘기",
        "큐브둘기","떡국둘기"};
    }
    public void StartBtn()
    {
        // Ignored while a countdown or round runs; the button then stays disabled until a result
        // button re-enables it.
        if (!isStart && !isReady)
        {
            msm.BTN();
            StartCoroutine(ReadyText());
            startBtn.interactable = false;
        }
    }
    /// <summary>
    /// Shows Ready and then GO!!! on both texts, each scaling up over 1 s and held for 1.3 s, so
    /// play begins about 2.6 s after the press.
    /// </summary>
    IEnumerator ReadyText()
    {
        isReady = true;
        msm.BuyBTN();
        readyText[0].text = "Ready";
        readyText[1].text = "Ready";
        readyText[0].transform.localScale = Vector2.zero;
        readyText[1].transform.localScale = Vector2.zero;

        readyText[0].transform.DOScale(Vector2.one, 1f);
        readyText[1].transform.DOScale(Vector2.one, 1f);
        yield return new WaitForSeconds(1.3f);
        msm.BuyBTN();
        readyText[0].text = "GO!!!";
        readyText[1].text = "GO!!!";
        readyText[0].transform.localScale = Vector2.zero;
        readyText[1].transform.localScale = Vector2.zero;
        readyText[0].transform.DOScale(Vector2.one, 1f);
        readyText[1].transform.DOScale(Vector2.one, 1f);
        yield return new WaitForSeconds(1.3f);
        readyText[0].transform.localScale = Vector2.zero;
        readyText[1].transform.localScale = Vector2.zero;
        // The clock is armed only here, so taps during the countdown neither count nor warn,
        // because isStart is still false and isReady is true.
        playTime = 30;//시작시 30초
        isStart = true;
        StopCoroutine(TimeCount());
        StartCoroutine(TimeCount());
        stageText.text = "깃털 모으기 " + (maxDamage+1) + "단계";
    }
    /// <summary>
    /// The target grows 30% per cleared stage as 10000 × 1.3^max, with the fraction cut off by the
    /// long cast; max 0 gives 10000, and max 2 gives about 16900.
    /// </summary>
    void BarValueCalculation(int max)
    {
        float barNum = 10000f;
        for (int i = 0; i < max; i++)
        {
            barNum *= 1.3f;
        }
        barValue = (long)barNum;
    }
    /// <summary>
    /// Resets both bars to full width and the count to barValue/barValue; it runs at start and
    /// after every result, which also wipes the last round's shown progress.
    /// </summary>
    void BarTextCreate()
    {
        //ㅠㅠ몇단계인지는 동일함 ㅋㅋ
        stageText.text = "깃털 모으기 " + (maxDamage+1) + "단계";

        bar[0].sizeDelta = new Vector2(730f, 70f);
        bar[1].sizeDelta = new Vector2(730f, 40f);

        barText[0].text = barValue + "/" + barValue;
        barText[1].text = "30초";
    }
    void DiaCreate()
    {
        diaText.text = ObscuredPrefs.GetInt("DIA", 0).ToString("n0");
    }

    /// <summary>
    /// pos picks the start point in diaStartPos, and num is the number of diamonds added once the
    /// flight ends; the success panel is hidden first.
    /// </summary>
    public void DiaGet(int pos, int num)//다이아 추가
    {
        if (getDiaCount >= dia.Length)
        {
            getDiaCount = 0;
        }
        resultPanelSuccess.SetActive(false);
        msm.Dia();
        dia[getDiaCount].gameObject.SetActive(true);
        dia[getDiaCount].transform.position = diaStartPos[pos].position;
        dia[getDiaCount].transform.DOMove(diaFinishPos.position, 0.5f);
        // The slot index is passed by value, so the coroutine still hides the right diamond after
        // getDiaCount moves on.
        StartCoroutine(DiaScale(num, getDiaCount));
        getDiaCount++;
    }
    /// <summary>
    /// Waits out the 0.5 s flight, pulses the target to 1.3 and back, and only then adds num to the
    /// saved DIA total and refreshes the text.
    /// </summary>
    IEnumerator DiaScale(int num, int diaNum)
    {
        yield return new WaitForSeconds(0.5f);
        BarTextCreate();
        dia[diaNum].transform.localScale = new Vector2(1f, 1f);
        dia[diaNum].gameObject.SetActive(false);
        diaFinishPos.transform.DOScale(1.3f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        diaFinishPos.transform.DOScale(1f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        diaFinishPos.transform.localScale = new Vector2(1f, 1f);

        ObscuredPrefs.SetInt("DIA", ObscuredPrefs.GetInt("DIA", 0) + num);
        DiaCreate();
    }
    public void ResultBtn()
    {
        isResult = false;
        startBtn.interactable = true;
        msm.BTN();
        // A treasure stage only closes the panel; any other cleared stage flies in 10 diamonds
        // from start point 0.
        if (isJewelry)
        {
            resultPanelSuccess.SetActive(false);
            BarTextCreate();
        }
        else
        {
            DiaGet(0, 10);
        }
    }
    public void ResultBtnFail()
    {
        isResult = false;
        startBtn.interactable = true;
        msm.BTN();
        resultPanelFail.SetActive(false);
        BarTextCreate();
    }
    /// <summary>
    /// Ticks every 0.1 s; the loop ends when time runs out, showing the fail panel if the round was
    /// still live, or when a win in EatTouch has cleared isStart.
    /// </summary>
    IEnumerator TimeCount()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (playTime <= 0f)
            {
                if (isStart)
                {
                    isResult = true;
                    resultPanelFail.SetActive(true);
                    resultTextFail.text = (maxDamage+1) + "단계 결과";
                }

                isReady = false;
                isStart = false;
                barText[1].text = "0초";
                hitDamage = 0;
                break;
            }
            if (!isStart)
            {
                break;
            }
            // Subtracts 0.1 per tick; e.g. with 15 s left the timer bar is about 24.33 × 15 ≈ 365
            // wide.
            if (playTime <= 30f && playTime > 0f)
            {
                playTime -= 0.1f;
                bar[1].sizeDelta = new Vector2(maxTime * playTime, 40f);
                barText[1].text = playTime.ToString("N1") + "초 남음";
            }
        }
    }
    /// <summary>
    /// Each tap swaps every dove to its eating sprite and shows its eat child; DoveUp reverts them
    /// 0.1 s later.
    /// </summary>
    public void EatTouch()
    {
        if (isStart)
        {
            msm.Smoke();
            for (int i = 0; i < doveCount; i++)
            {
                dovePrefabSp[i].sprite = dove1[doveTag[i]];
                eatAni[i].localScale = Vector2.one;
            }
            // Progress builds up across taps and is reset only on a win or a timeout.
            hitDamage += damage;
            if (hitDamage < barValue)
            {
                // The bar shrinks in proportion; with barValue 10000 and hitDamage 2500 the width
                // is 730 − 0.073 × 2500 = 547.5.
                float sizeValue = 730f / barValue;
                bar[0].sizeDelta = new Vector2(730f - (sizeValue * hitDamage), 70f);
                barText[0].text = (barValue-hitDamage) + "/" + barValue;
            }
            else
            {
                // A win counts only while the clock still has time left.
                if (playTime <= 30f && playTime > 0f)
                {//레벨 성공보상
                    isReady = false;
                    isStart = false;
                    isResult = true;
                    hitDamage = 0; ;
                    bar[0].sizeDelta = new Vector2(0f, 70f);
                    barText[0].text = 0 + "/" + barValue;
                    resultTextSuccess.text = (maxDamage + 1) + "단계 결과";
                    // The reward is chosen from the stage just cleared, before maxDamage advances
                    // and the larger target is saved and computed.
                    ResultPanelSelect(maxDamage);
                    maxDamage++;
                    ObscuredPrefs.SetInt("FACTORYMAX", maxDamage);
                    ObscuredPrefs.Save();
                    BarValueCalculation(maxDamage);
                }
            }
            Invoke("DoveUp", 0.1f);
        }
        else
        {
            // Warns only when idle; taps with a result panel open do nothing.
            if (!isStart && !isReady && !isResult)
            {
                WarningPanel("깃털모으기 시작 버튼을 눌러주세요.");
            }
        }
    }
    void DoveUp()
    {
        for (int i = 0; i < doveCount; i++)
        {
            dovePrefabSp[i].sprite = dove0[doveTag[i]];
            eatAni[i].localScale = Vector2.zero;
        }
    }
    /// <summary>
    /// The parameter hides the field; stage number maxDamage + 1 picks the reward, e.g. clearing
    /// stage 3 sets TREASURE0 and shows treasureName[0], while unlisted stages give ten diamonds.
    /// </summary>
    void ResultPanelSelect(int maxDamage)
    {//보석들의 이름
        switch (maxDamage + 1)
        {
            case 3:
                resultImg.sprite = resultSp[1];
                resultText.text = treasureName[0] + " 획득\n보물은 둘기마을에서 확인 가능합니다.";
                ObscuredPrefs.SetBool("TREASURE" + 0, true);
                isJewelry = true;
                break;
            case 6:
                resultImg.sprite = resultSp[2];
                resultText.text = treasureName[1] + " 획득\n보물은 둘기마을에서 확인 가능합니다.";
                ObscuredPrefs.SetBool("TREASURE" + 1, true);
                isJewelry = true;
                break;
            case 9:
                resultImg.sprite = resultSp[3];
                resultText.text = treasureName[2] + " 획득\n보물은 둘기마을에서 확인 가능합니다.";
                ObscuredPrefs.SetBool("TREASURE" + 2, true);
                isJewelry = true;
                break;
            case 11:
                resultImg.sprite = resultSp[4];
                resultText.text = treasureName[3] + " 획득\n보물은 둘기마을에서 확인 가능합니다.";
                ObscuredPrefs.SetBool("TREASURE" + 3, true);
                isJewelry = true;
                break;
            case 13:
                resultImg.sprite = resultSp[5];
                resultText.text = treasureName[4] + " 획득\n보물은 둘기마을에서 확인 가능합니다.";
                ObscuredPrefs.SetBool("TREASURE" + 4, true);
                isJewelry = true;
                break;
            case 15:
                resultImg.sprite = resultSp[6];
                resultText.text = treasureName[5] + " 획득\n보물은 둘기마을에서 확인 가능합니다.";
                ObscuredPrefs.SetBool("TREASURE" + 5, true);
                isJewelry = true;
                break;
            case 17:
                resultImg.sprite = resultSp[7];
                resultText.text = treasureName[6] + " 획득\n보물은 둘기마을에서 확인 가능합니다.";
                ObscuredPrefs.SetBool("TREASURE" + 6, true);
                isJewelry = true;
                break;
            case 18:
                resultImg.sprite = resultSp[8];
                resultText.text = treasureName[7] + " 획득\n보물은 둘기마을에서 확인 가능합니다.";
                ObscuredPrefs.SetBool("TREASURE" + 7, true);
                isJewelry = true;
                break;
            case 20:
                resultImg.sprite = resultSp[9];
                resultText.text = treasureName[8] + " 획득\n보물은 둘기마을에서 확인 가능합니다.";
                ObscuredPrefs.SetBool("TREASURE" + 8, true);
                isJewelry = true;
                break;
            default:
                resultImg.sprite = resultSp[0];
                resultText.text = "다이아 10개";
                isJewelry = false;
                break;
        }

        // Saves the treasure flag before the panel opens.
        ObscuredPrefs.Save();
        resultPanelSuccess.SetActive(true);
    }
    /// <summary>
    /// Lets the pointer drag whatever 2D collider it pressed: the press picks it, each held frame
    /// moves it, and the release drops it.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 v = cm.ScreenToWorldPoint(Input.mousePosition);
            Vector2 pos = new Vector2(v.x, v.y);

            // When nothing is under the pointer, touchUp becomes null and dragging stays off.
            touchUp = Physics2D.OverlapPoint(pos);
            if (touchUp != null)
            {
                bMouseButtonDown = true;
            }
        }
        else if (bMouseButtonDown == true && Input.GetMouseButtonUp(0))
        {
            bMouseButtonDown = false;
        }
        else if (bMouseButtonDown == true && touchUp != null)
        {
            Vector2 touchPos = cm.ScreenToWorldPoint(Input.mousePosition);
            // Outside the vertical band from -4.95 to 4.15 only x follows the pointer, so the
            // object keeps its last y inside that band.
            if (touchPos.y <= 4.15f && touchPos.y >= -4.95f)
            {
                touchUp.transform.position = new Vector2(touchPos.x, touchPos.y);
            }
            else
            {
                touchUp.transform.position = new Vector2(touchPos.x, touchUp.transform.position.y);
            }
        }
    }

    /// <summary>
    /// For each prefab i, spawns the count saved under DOVE(i+1), records each dove in the parallel
    /// arrays, adds i + 1 per dove to damage and lists the owned types in the info panel.
    /// </summary>
    void DoveCreate()
    {
        int doveNum = 0;
        GameObject clone = null;
        string doveInfoText = null;
        int doveInfoSizeCount = 0;
        for (int i = 0; i < dovePrefab.Length; i++)
        {
            doveNum = ObscuredPrefs.GetInt("DOVE" + (i + 1), 0);
            for (int j = 0; j < doveNum; j++)
            {
                // Keeps doves one unit inside the horizontal bounds taken from pos, and vertically
                // between one unit above -pos.y and y = 2.
                float randomX = Random.Range(-pos.x + 1, pos.x - 1);
                float randomY = Random.Range(-pos.y + 1, 2f);

                clone = Instantiate(dovePrefab[i],
                    new Vector2(randomX, randomY),
                    Quaternion.identity) as GameObject;
                // The first child is the eating animation, hidden until a tap.
                eatAni[doveCount] = clone.transform.GetChild(0);
                eatAni[doveCount].localScale = Vector2.zero;
                dovePrefabSp[doveCount] = clone.GetComponent<SpriteRenderer>();

                doveTag[doveCount] = i;
                doveCount++;
                DoveCountText();
                damage += (i + 1);

            }
            if (doveNum > 0)
            {
                doveInfoText += " " + (i+1) + ". " + doveName[i] + " X" + doveNum + "\n";
                doveInfoSizeCount++;
            }
        }
        // The panel height grows by 25 per listed type; e.g. two owned types give 85 + 50 = 135.
        infoSize.sizeDelta = new Vector2(224, 85 + (25 * doveInfoSizeCount));
        infoText.text = "\n 클릭당 깃털 :" + damage + "\n\n" + doveInfoText;
    }
    public void DoveCountText()
    {
        doveCountTxt.text = doveCount.ToString();
    }
    public void InfoBtn()
    {
        msm.BTN();
        if (infoPanel.activeSelf)
        {
            infoPanel.SetActive(false);
        }
        else
        {
            infoPanel.SetActive(true);
        }
    }

    public void WarningPanel(string txt)
    {
        // Kills any fade still running, so a repeated warning restarts at full opacity and fades
        // over 1 s.
        warning.DOKill();
        warningText.text = txt;
        warning.alpha = 1;
        warning.DOFade(0, 1f);
    }
    public void SceneChange()
    {
        msm.BTN();
        SceneManager.LoadScene("GameScene");
    }
}
