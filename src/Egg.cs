/*
 * Runs a tappable egg that cracks over several taps, opens, and grants a random coin or diamond
 * reward. Each tap before the last swaps in the next crack sprite. The final tap plays the opening
 * animation, shrinks the collider to zero so further taps miss, and starts EggItem. EggItem either
 * shows a popup for coins or diamonds, recording UA.adsNum, or runs EggGet, which flies an icon to
 * its counter and credits the amount. Both paths end in Finish, which resets and deactivates the
 * egg; AniStart prepares it again.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

public class Egg : MonoBehaviour {

    /// <summary>
    /// Crack stages; index 0 is the whole egg, and the number of entries sets how many taps open
    /// it.
    /// </summary>
    public Sprite[] eggImageArr;
    
    SpriteRenderer sp;
    Transform tr;
    Animator anim;

    public GameObject eggTextPrefab;
    Text[] eggText;
    public GameObject[] startPos;
    public Transform[] finishPos;
    CircleCollider2D coll;

    /// <summary>
    /// Next crack stage to show; AniStart sets it to 1, so the first tap shows stage 1.
    /// </summary>
    int touchCount;

    Prefs PF;
    UnityAdsHelper UA;

    public GameObject popup;
    public GameObject[] popupImage; //_0 코인, _1 다이아
    public Text popupText;

    void Awake() {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        UA = GameObject.Find("UnityAdsManager").GetComponent<UnityAdsHelper>();
        sp = GetComponent<SpriteRenderer>();
        tr = GetComponent<Transform>();
        anim = GetComponent<Animator>();
        coll = GetComponent<CircleCollider2D>();

        eggText = eggTextPrefab.GetComponentsInChildren<Text>();
        eggTextPrefab.SetActive(false);
    }

    void Start() {

    }

    void OnMouseDown(){
        

        if(touchCount < eggImageArr.Length){
            anim.Stop();
            PF.SM.EGG();
            sp.sprite = eggImageArr[touchCount];
            touchCount++;
        }else{
            anim.Rebind();
            anim.SetBool("isStart",true);
            coll.radius = 0f;

            StartCoroutine(EggItem());
        }
    }

    IEnumerator EggItem(){
        yield return new WaitForSeconds(0.5f);

        int rand = 0;
        // The popup outcomes (rand 0 or 1) can only occur when a rewarded video is ready or ads
        // were removed; otherwise the result is 2 or 3.
        if(true==(Advertisement.IsReady("rewardedVideo")) || ObscuredPrefs.GetBool("INAPPBUYNOADS",false)==true){
            // Random.Range(0,101) yields 0 to 100, so this passes on 30 of 101 values; ability 54
            // then gives a further half chance of forcing the diamond outcome.
            if(Random.Range(0,101) < 30){
                if(true==PF.isAbility[54] && Random.Range(0,101) < 50){ //30% 확률로 다이아 50%확률로 펫만두 얻기
                    rand = 1;
                }else{
                    rand = Random.Range(0,2);
                }
            }else{
                if(true==PF.isAbility[54] && Random.Range(0,101) < 50){ //70% 확률
                    rand = 3;
                }else{
                    rand = Random.Range(2,4);
                }
            }
        }else{
            if(true==PF.isAbility[54] && Random.Range(0,101) < 50){
                rand = 3;
            }else{
                rand = Random.Range(2,4);
            }
        }

        ObscuredInt diaNum = 0;

        switch(rand){
            case 0: //금화
                // Coin popup worth the current dove's buy price times eggCoin; a price of 1000 and
                // an eggCoin of 20 give 20000.
                Popup(0,PF.doveBuyPrice[PF.nowDoveCount-1]*PF.eggCoin);
                UA.adsNum = 2;
                break;
            case 1: //다이아
                diaNum = 5;
                // DIA_DOUBLE_BUY acts as a percent: 30 means rolls 1 to 30 out of 1 to 100 double
                // the reward, and 0 never does.
                if(Random.Range(1,101) <= ObscuredPrefs.GetInt("DIA_DOUBLE_BUY",0)){ //4강 추가(다이아 획득량 2배)
                    diaNum *= 2;
                    UA.eggDiaDouble = true;
                }
                Popup(1,diaNum);     
                UA.adsNum = 3;
                break;
            case 2: //금화
                // Direct coins use a tenth of the multiplier: a price of 1000 and an eggCoin of 20
                // give 2000.
                StartCoroutine(EggGet(0,PF.doveBuyPrice[PF.nowDoveCount-1]*(PF.eggCoin/10)));
                break;
            case 3: //다이아 보너스
                diaNum = 1;
                // Bonus diamonds start at 1, may become 2 with ability 12 or 39 at eggDiaPercent,
                // and may then double, so the result is 1, 2 or 4.
                if(true==PF.isAbility[12] || true==PF.isAbility[39]){
                    if(Random.Range(1,101) <= PF.eggDiaPercent){
                        diaNum = 2;
                    }
                }
                if(Random.Range(1,101) <= ObscuredPrefs.GetInt("DIA_DOUBLE_BUY",0)){ //4강 추가(다이아 획득량 2배)
                    diaNum *= 2;
                }
                StartCoroutine(EggGet(1,diaNum));
                break;
        }
    }


    /// <summary>
    /// Places the text half a unit below the given transform and writes the same formatted amount
    /// into its first two Text children.
    /// </summary>
    public void TextCreate(long num, Transform tr){
        eggTextPrefab.SetActive(true);
        eggTextPrefab.transform.position = new Vector2(tr.position.x, tr.position.y-0.5f);
        eggText[0].text = "+" + PF.StringUnit(num);
        eggText[1].text = "+" + PF.StringUnit(num);
    }

    /// <summary>
    /// coindia picks the icon and counter, 0 for coins and 1 for diamonds. The waits match the
    /// tweens: 0.8 s for the flight, then a 0.2 s grow and a 0.1 s shrink of the counter, and only
    /// after that is the amount credited.
    /// </summary>
    public IEnumerator EggGet(int coindia, long getCount){
        yield return new WaitForSeconds(0.2f);

        TextCreate(getCount,tr);
        startPos[coindia].gameObject.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        startPos[coindia].transform.DOMove(finishPos[coindia].position, 0.8f, false);

        PF.SM.Dia();

        yield return new WaitForSeconds(0.8f);

        // Resets the icon to its start scale and to the egg's position so the next reward flies
        // from here.
        startPos[coindia].transform.localScale = new Vector2(1.2f, 1.2f);
        startPos[coindia].transform.position = tr.position;
        startPos[coindia].gameObject.SetActive(false);
        eggTextPrefab.SetActive(false);

        finishPos[coindia].transform.DOScale(1.3f, 0.2f);

        yield return new WaitForSeconds(0.2f);

        finishPos[coindia].transform.DOScale(1f, 0.1f);

        yield return new WaitForSeconds(0.1f);

        finishPos[coindia].transform.localScale = new Vector2(1f, 1f);

        if(coindia == 0){
            PF.CountPlusLong("COIN",getCount);
            PF.CoinCreate();
        }else{
            // Diamonds are credited as an int, so the long amount is cast down.
            PF.CountPlus("DIA",(int)getCount);
            PF.DiaCreate();
        }

        Finish();
    }

    
    private void Popup(int coindia, long getCount){
        popup.SetActive(true);
        popupImage[coindia].SetActive(true);
        popupText.text = "X " + PF.StringUnit(getCount);
    }

    /// <summary>
    /// Closes the reward popup after Finish; both images are hidden so the next popup shows only
    /// one.
    /// </summary>
    public void PopupActive(){
        Finish();
        popup.SetActive(false);
        popupImage[0].SetActive(false);
        popupImage[1].SetActive(false);
    }

    /// <summary>
    /// Readies the egg: restores the collider radius, shows the whole egg and sets the draw order
    /// from its height.
    /// </summary>
    public void AniStart(){
        coll.radius = 0.5333334f;
        sp.sprite = eggImageArr[0];
        touchCount = 1;
        OrderZ();
    }

    /// <summary>
    /// Clears PF.isEgg and calls PF.StartEgg before deactivating; deactivation stops any coroutine
    /// still running on this object.
    /// </summary>
    private void Finish(){
        PF.isEgg = false;
        PF.StartEgg();
        anim.SetBool("isStart",false);
        sp.color = Color.white;
        sp.sprite = eggImageArr[0];
        gameObject.SetActive(false);
        PF.TP.Tro_Egg();

    }

    /// <summary>
    /// Sorting order comes out as minus the height times 100 in either branch: y of 1.5 gives -150
    /// and y of -2 gives 200, so lower eggs draw in front.
    /// </summary>
    private void OrderZ(){
        float allocation = this.transform.position.y * 100;

        if(allocation > 0){
            allocation = 0 - allocation;
        }else{
            allocation = Mathf.Abs(allocation);
        }

        sp.sortingOrder = (int)allocation;
    }
}
