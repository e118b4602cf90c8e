/*
 * Refills a stock of food over time and turns thrown food into doves. Update drives Cooltime,
 * which fills the cooldown image and adds one FOODCOUNT through PF each time foodTime passes,
 * until foodMaxCount is reached. FoodThrow spends one food, places a food object and starts
 * DoveChange, which three seconds later replaces it with a dove of a rolled tier. foodMaxCount and
 * foodTime are read only in FoodReset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class Food : MonoBehaviour
{
    //음식 프리팹을 담는 배열. 인스펙터에 담습니다.
    public GameObject[] foodPrefab = null;
    //비둘기를 담아놓는 변수입니다.
    public GameObject dove = null;
    //음식이 비둘기로 변할 때 나오는 파티클을 담는 변수입니다.
    public GameObject paticle = null;
    //음식 생성의 쿨타임을 담는 UI아입니다.
    public Image foodCooltime = null;
    //음식의 쿨타임을 표현하는 text 입니다.
    public Text foodText = null;

    //음식에서 던진 비둘기를 담는 변수입니다.
    private GameObject newDove = null;

    private ObscuredFloat time;
    private ObscuredInt foodCount;
    private ObscuredInt foodMaxCount;
    private ObscuredFloat foodTime;
    //저장된 값 불러오기용 스크립트 변수 입니다.
    private Prefs PF = null;


    void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();

        time = 0.0f;

        FoodReset();
    }

    //음식 생성의 쿨타임 메소드입니다. 쿨타임동안 음식 이미지의 fillamunt 속성의 값이 변화합니다. 또한 음식 생성시, 음식 생성 메소드를 실행합니다.
    private void Cooltime()
    {
        // At the cap the image shows full and time is not reset, so the cooldown picks up from
        // there once food is spent.
        if (foodCount >= foodMaxCount)
        {
            foodCooltime.fillAmount = 1;
        }
        else if (time <= foodTime)
        {
            time += Time.deltaTime;

            // For example, with foodTime 7, after 3.5 seconds fillAmount is 0.5.
            foodCooltime.fillAmount = time / foodTime;
        }
        else
        {
            time = 0.0f;

            PF.CountPlus("FOODCOUNT", 1);

            // foodCount is read back from the saved value so the cap check matches what CountPlus
            // stored.
            foodCount = ObscuredPrefs.GetInt("FOODCOUNT", 0);

            PF.FoodCreate();
        }
    }
    //음식 생성의 쿨타임 메소드는 Update에서 실행됩니다.
    private void Update()
    {
        Cooltime();
    }

    public void FoodReset()
    {
        foodCount = ObscuredPrefs.GetInt("FOODCOUNT", 0);
        foodMaxCount = ObscuredPrefs.GetInt("FOODMAXCOUNT", 5);
        foodTime = ObscuredPrefs.GetFloat("FOODTIME", 7.0f);
    }

    //음식을 이미지를 클릭시 작동하는 메소드 입니다.
    public void FoodThrow()
    {
        float X = Random.Range(-PF.pos.x + 1.0f, PF.pos.x - 1.0f);
        float Y = Random.Range(-3.5f, 3.0f);

        // Capacity is DOVEMAXCOUNT (default 5) plus PF.maxCountPlus. doveCount rises at throw
        // time, so food that is still turning into a dove already counts against the cap.
        ObscuredInt dovemax = ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5);
        dovemax = dovemax + (int)PF.maxCountPlus;
        if (PF.doveCount < dovemax)
        {
            if (foodCount > 0)
            {
                PF.CountSub("FOODCOUNT", 1);
                foodCount = ObscuredPrefs.GetInt("FOODCOUNT", 0);
                PF.FoodCreate();
                //음식 변경한 숫자를 가져옵니다.
                int foodUpgrade = ObscuredPrefs.GetInt("FOODUPGRADE", 1);
                // FOODCHANGECOUNT falls back to FOODUPGRADE and counts from 1, so a value of 1
                // picks foodPrefab[0].
                ObscuredInt foodChange = ObscuredPrefs.GetInt("FOODCHANGECOUNT", foodUpgrade);
                GameObject food = Instantiate(foodPrefab[foodChange - 1], new Vector2(X, Y), Quaternion.identity) as GameObject;
                StartCoroutine(DoveChange(food));

                PF.doveCount++;
                PF.DoveCountText();
                PF.TP.Tro_FoodCount();

                //버튼 효과음
                PF.SM.BTN();

                // With ability 55, values 0 to 29 out of 0 to 100 add a bonus throw through
                // FoodThrow2, which spends no food.
                if (PF.isAbility[55] && Random.Range(0, 101) < 30)
                {
                    FoodThrow2();
                }
            }
            else
            {
                //음식이 부족하다고 텍스트
                PF.WarningPanel("먹이가 부족합니다.");
                StartCoroutine(PF.FoodFail());
            }
        }
        else
        {
            //둘기 마을이 가득찼다고 텍스트
            if (ObscuredPrefs.GetInt("doveMaxCountPRICE", 0) < 10)
            {
                PF.WarningPanel("둘기 마을이 꽉 찼어요.\n<color=#ff0000>아이템-둘기 최대치 증가</color>를 구매해보세요.");
            }
            // The hint text appears only while doveMaxCountPRICE is below 10. DoveFail starts
            // either way.
            StartCoroutine(PF.DoveFail());
        }
    }

    /// <summary>
    /// FoodThrow2 repeats FoodThrow without checking or spending food. It still checks capacity, so
    /// a bonus throw when the village is full shows the full warning.
    /// </summary>
    public void FoodThrow2()
    {
        float X = Random.Range(-PF.pos.x + 1.0f, PF.pos.x - 1.0f);
        float Y = Random.Range(-3.5f, 3.0f);

        ObscuredInt dovemax = ObscuredPrefs.GetInt("DOVEMAXCOUNT", 5);
        dovemax = dovemax + (int)PF.maxCountPlus;
        if (PF.doveCount < dovemax)
        {
            //음식 변경한 숫자를 가져옵니다.
            int foodUpgrade = ObscuredPrefs.GetInt("FOODUPGRADE", 1);
            ObscuredInt foodChange = ObscuredPrefs.GetInt("FOODCHANGECOUNT", foodUpgrade);
            GameObject food = Instantiate(foodPrefab[foodChange - 1], new Vector2(X, Y), Quaternion.identity) as GameObject;
            StartCoroutine(DoveChange(food));

            PF.doveCount++;
            PF.DoveCountText();
            PF.TP.Tro_FoodCount();

            //버튼 효과음
            PF.SM.BTN();
        }
        else
        {
            //둘기 마을이 가득찼다고 텍스트
            if (ObscuredPrefs.GetInt("doveMaxCountPRICE", 0) < 10)
            {
                PF.WarningPanel("둘기 마을이 꽉 찼어요.\n<color=#ff0000>아이템-둘기 최대치 증가</color>를 구매해보세요.");
            }
            StartCoroutine(PF.DoveFail());
        }
    }

    //음식 던진 뒤 3초가 지나면 음식 -> 비둘기로 변경되는 코루틴 메소드입니다. 해금된 비둘기를 생성합니다.
    IEnumerator DoveChange(GameObject food)
    {
        yield return new WaitForSeconds(3.0f);

        ObscuredInt foodUpgrade = ObscuredPrefs.GetInt("FOODUPGRADE", 1);
        ObscuredInt count = ObscuredPrefs.GetInt("FOODUPGRADE2_COUNT", 1);
        ObscuredBool isFoodUpgrade2OnOff = ObscuredPrefs.GetBool("FOODUPGRADE2_ONOFF", true);

        // The tier counts from 1. It is rolled from 1 to foodUpgrade, or from count to foodUpgrade
        // when FOODUPGRADE2_COUNT is above 1 and switched on. For example, foodUpgrade 5 and count
        // 3 give 3, 4 or 5.
        ObscuredInt rand = Random.Range(1, foodUpgrade + 1);
        if (count > 1 && isFoodUpgrade2OnOff)
        {
            rand = Random.Range(count, foodUpgrade + 1);
        }
        
        // A coin flip adds foodPercent only if the result stays within foodUpgrade. With
        // foodUpgrade 5 and foodPercent 1, a rand of 3 may become 4, but a rand of 5 stays 5.
        if (PF.foodPercent > 0 && rand - 1 + PF.foodPercent < foodUpgrade && Random.Range(0, 2) == 1)
        {
            rand = rand + PF.foodPercent;
        }

        newDove = Instantiate(PF.dovePrefab[rand - 1], food.transform.position, Quaternion.identity) as GameObject;
        GameObject paticleDie = Instantiate(paticle, food.transform.position, Quaternion.identity) as GameObject;
        Destroy(paticleDie.gameObject, 2.0f);

        //새로운 비둘기 다시 보유량 체크
        PF.SecondCoin(true, rand - 1);

        //처음 얻은 비둘기라면 도감에 등록합니다.
        bool isDove = ObscuredPrefs.GetBool("BOOL" + newDove.tag, false);
        if (isDove == false)
        {
            isDove = true;
            ObscuredPrefs.SetBool("BOOL" + newDove.tag, isDove);
            ObscuredPrefs.Save();
            PF.DogamSet(newDove.tag);
            PF.TP.Tro_NewDove();
            // The tier passed here counts from 1, the same as NewDove's dovePrefab + 2.
            PF.DB.DoveBuyPanel(rand);
        }

        // doveCount is not raised here because the throw already counted this dove.
        PF.doveList.Add(newDove);

        PF.CountPlus(PF.dovePrefab[rand - 1].gameObject.tag, 1);

        Destroy(food);

        PF.SM.Smoke();
    }
}
