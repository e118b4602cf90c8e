/*
 * Drives one dove in the field: it periodically eats, crediting feathers and briefly showing a
 * floating "+amount" text and coin image, and it wanders and is pulled back inside the map. Awake
 * creates that text and image under two shared canvases, hidden at zero scale. Start then launches
 * four endless coroutines. The dove's number comes from its tag, and it picks both its income and
 * any mutant sprites. The isTouch, isCupid and isDOMove flags, together with the static mouse flag
 * on DoveMove, pause movement while another action controls the dove.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class DoveEat : MonoBehaviour
{
    public GameObject dove_0, dove_1;
    private Transform dove_0_tr, dove_1_tr;
    /// <summary>
    /// canvas and Textcanvas are public, but Awake always replaces them by looking up objects by
    /// name.
    /// </summary>
    public GameObject coinPlus, coinImage, Textcanvas, canvas;
    private GameObject coinImage2, coin;
    private Transform coinTr, coinTr2, tr;
    private ObscuredLong coinCurrent;
    private long abc;
    private Text coinText;
    public bool isCupid = false, isTouch = false, isDOMove = false;
    private int tagNum;
    private Prefs PF;
    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        //코인 캔버스
        canvas = GameObject.Find("coinCanvas");
        Textcanvas = GameObject.Find("coinTextCanvas");
        coinImage2 = Instantiate(coinImage, Vector2.zero, Quaternion.identity) as GameObject;
        coin = Instantiate(coinPlus, Vector2.zero, Quaternion.identity) as GameObject;
        coinText = coin.GetComponentInChildren<Text>();
        coinTr2 = coinImage2.transform;
        coinTr = coin.GetComponent<Transform>();
        coinTr.SetParent(Textcanvas.transform);
        coinTr2.SetParent(canvas.transform);
        coinTr.localScale = new Vector2(1, 1);
        coinTr2.localScale = new Vector2(1, 1);
        // The final scale of zero keeps both popups hidden until the first eat.
        coinTr.localScale = Vector2.zero;
        coinTr2.localScale = Vector2.zero;
        tagNum = 5;
        dove_0_tr = dove_0.transform;
        dove_1_tr = dove_1.transform;
    }

    void Start()
    {   
        tr = GetComponent<Transform>();
        StartCoroutine(Eat());
        StartCoroutine(autoMove());
        StartCoroutine(LineOutCheck());
        StartCoroutine(CoinCoroutine());//코인 생성
        // Mutant state is saved per tag, and the tag number minus one picks the matching sprite
        // pair.
        if (ObscuredPrefs.GetBool("MUTANT" + tag)) //돌연변이인지
        {
            tagNum = TagCut(tag);
            dove_0.GetComponent<SpriteRenderer>().sprite = PF.MD.mutantImage0[tagNum - 1];
            dove_1.GetComponent<SpriteRenderer>().sprite = PF.MD.mutantImage1[tagNum - 1];
        }
    }
    IEnumerator Eat()   //코인 흡수 및 보상
    {
        while (true)
        {
            // Both delays are read on every cycle, so speed changes apply from the next one.
            yield return new WaitForSeconds(PF.eatSpeed);
            // The two child sprites are swapped by scale rather than by activation: dove_1 is the
            // eating pose.
            dove_0_tr.localScale = Vector2.zero;
            dove_1_tr.localScale = Vector2.one;
            Vector2 coinPos = new Vector2(tr.position.x, tr.position.y + 0.3f);
            coinTr.position = coinPos;
            coinTr2.position = coinPos;
            coinTr.localScale = Vector2.one;
            coinTr2.localScale = Vector2.one;
            coinGetRand();  //교배비 계산
            PF.CountPlusLong("COIN", coinCurrent);
            yield return new WaitForSeconds(PF.eatSpeed2);
            dove_0_tr.localScale = Vector2.one;
            dove_1_tr.localScale = Vector2.zero;
            coinTr.localScale = Vector2.zero;
            coinTr2.localScale = Vector2.zero;
        }
    }
    IEnumerator CoinCoroutine() //코인 발사
    {
        while (true)
        {
            yield return new WaitForSeconds(.7f);
            PF.CoinCreate();
        }
    }

    /// <summary>
    /// The integer Range gives waits of 5, 6 or 7 seconds, and a move of up to half a unit each way
    /// in half a second.
    /// </summary>
    IEnumerator autoMove()  //둘기 자유로운 움직임
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(5, 8));
            if (!isTouch && PF.isMoveOnOff && !DoveMove.bMouseButtonDown && !isCupid)
            {
                float autoX = Random.Range(-0.5f, 0.5f);
                float autoY = Random.Range(-0.5f, 0.5f);
                float dir = tr.position.x + autoX;
                // The sprite is flipped to face right when dir is greater; a step of exactly zero
                // keeps the default facing.
                if (tr.position.x < dir)
                    tr.localScale = new Vector2(-1, 1);
                else
                    tr.localScale = new Vector2(1, 1);
                // The running tween is killed first so it does not fight the new one.
                tr.DOKill();
                tr.DOMove(new Vector2(dir, tr.position.y + autoY), .5f);
            }
        }
    }
    IEnumerator LineOutCheck()  //맵 밖으로 벗어나는지
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // Allowed area: within half a unit of ±pos.x horizontally, and from -4.95 to 4.15
            // vertically.
            if (tr.position.x <= -PF.pos.x + .5f || tr.position.x >= PF.pos.x - .5f || tr.position.y <= -4.95f || tr.position.y >= 4.15f)
            {
                if (!DoveMove.bMouseButtonDown && !isCupid && !isTouch)
                {
                    if (tr.position.x <= -PF.pos.x + .5f)
                    {
                        tr.DOKill(); tr.DOMove(new Vector2(-PF.pos.x + .5f, tr.position.y), .5f);
                    }
                    if (tr.position.x >= PF.pos.x - .5f)
                    {
                        tr.DOKill(); tr.DOMove(new Vector2(PF.pos.x - .5f, tr.position.y), .5f);
                    }
                    // At a corner, each later tween kills the earlier one, so only the last axis
                    // moves now and the other is corrected on a later check.
                    if (tr.position.y <= -4.95f)
                    {
                        tr.DOKill(); tr.DOMove(new Vector2(tr.position.x, -4.95f), .5f);
                    }
                    if (tr.position.y >= 4.15f)
                    {
                        tr.DOKill(); tr.DOMove(new Vector2(tr.position.x, 4.15f), .5f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The popups live under the canvases, not under the dove, so destroying the dove alone leaves
    /// them behind.
    /// </summary>
    public void DeleteCoin()
    {
        Destroy(coin.gameObject);
        Destroy(coinImage2.gameObject);
    }

    void coinGetRand()  //교배비 계산
    {
        string tag = gameObject.tag;
        tagNum = TagCut(tag);
        if (tag.Length > 5)
        {
            tagNum = int.Parse(tag.Substring(4, 2));
        }
        else { tagNum = int.Parse(tag.Substring(4)); }
        // Income: the base price for this number plus a flat bonus, raised by the summed
        // percentages and truncated, then doubled if the ad flag is set. With base 100, bonus 20
        // and 0.5, that gives 180, or 360 with the ad flag.
        coinCurrent = PF.doveBuyPrice[tagNum - 1]; //둘기 기본값
        coinCurrent += PF.coinPlus;// + 교배비 UP
        float coinpls = coinCurrent * (PF.GI.secondPercent + PF.factoryPercent); // 소유 둘기 가치 
        coinCurrent = coinCurrent + (long)coinpls; //계산한 교매마 값 합치기
        if (PF.isAdsCoin)   //광고 보고 온 둘기이면
        {
            coinCurrent = coinCurrent * 2;
            coinText.color = Color.red;
        }
        else
        {
            coinText.color = new Color(50 / 255f, 50 / 255f, 50 / 255f);
        }
        coinText.text = "+" + PF.StringUnit(coinCurrent);   //Text 연출
    }

    /// <summary>
    /// Reads the number from index 4: a tag longer than 5 takes two characters, such as "xxxx12"
    /// giving 12, and a shorter one takes the rest. The tag must have digits there, or int.Parse
    /// throws.
    /// </summary>
    int TagCut(string tag)
    {
        int tagNum = 0;
        if (tag.Length > 5)
        {
            tagNum = int.Parse(tag.Substring(4, 2));
        }
        else { tagNum = int.Parse(tag.Substring(4)); }
        return tagNum;
    }
}
