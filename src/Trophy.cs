using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Achievements. Trophy i counts an event, and once the count reaches goal[i][level] its claim
/// button troBtnActive[i] shows and TROBTN{i} is saved; TroBtn(i) pays reward[level] diamonds,
/// raises the level and checks the next goal. Slots: 0 new tiers, 1 food, 2 feathers held,
/// 3 merges, 4 beaver time, 5 cupid, 6 mimic, 7 eggs.
/// </summary>
public class Trophy : MonoBehaviour
{
    public Prefs PF;
    public GameObject[] troBtnActive;   // 보상 받기 버튼 (8)
    public Text[] troText;              // "진행 / 목표" (8)
    public GameObject dia;              // 날아가는 다이아
    public Transform[] diaStartPos;     // 0~7 업적, 10 광고, 11~14 다이아 상품 (15)
    public Transform finishPos;         // 다이아 보유량

    // Progress keys; 0 is the book (BOOLDOVE keys) and 2 is COIN, so they have none.
    string[] countKey = { "", "TROFOODCOUNT", "", "TROMIXCOUNT", "TRODANCE", "TROCUPID", "TROMIMIC", "TROEGG" };
    // Goal levels reached, as CloudManager backs them up; the book trophy keeps its level in TRONEWDOVE.
    string[] levelKey = { "TRONEWDOVE", "foodCountMAXCOUNT", "moneyMAXCOUNT", "mixMAXCOUNT",
        "danceMAXCOUNT", "cupidMAXCOUNT", "mimicMAXCOUNT", "eggMAXCOUNT" };

    long[][] goal =
    {
        new long[] { 3, 6, 10, 15, 20, 25, 30, 40, 50, 60 },
        new long[] { 5, 30, 100, 300, 500, 1000, 3000, 5000, 10000, 30000 },
        new long[] { 10000, 1000000, 100000000, 10000000000, 100000000000, 1000000000000,
            10000000000000, 100000000000000, 1000000000000000, 10000000000000000 },
        new long[] { 10, 50, 100, 300, 500, 1000, 3000, 5000, 10000, 30000 },
        new long[] { 1, 3, 5, 10, 20, 30, 50, 100, 200, 300 },
        new long[] { 10, 30, 50, 100, 300, 500, 1000, 2000, 3000, 5000 },
        new long[] { 1, 3, 5, 10, 20, 30, 50, 100, 200, 300 },
        new long[] { 1, 5, 10, 30, 50, 100, 200, 300, 500, 1000 }
    };
    // Diamonds paid for goal level n, the same for every trophy.
    int[] reward = { 5, 10, 15, 20, 25, 30, 40, 50, 70, 100 };

    void Start()
    {
        dia.SetActive(false);
        for (int i = 0; i < troBtnActive.Length; i++)
        {
            troBtnActive[i].SetActive(ObscuredPrefs.GetBool("TROBTN" + i, false));
            Check(i);
        }
    }

    // The book (BOOLDOVE keys) already counts new tiers; TRONEWDOVE holds this trophy's level.
    public void Tro_NewDove()
    {
        Check(0);
    }
    public void Tro_FoodCount()
    {
        Count(1);
    }
    public void MoneyText()
    {
        Check(2);
    }
    public void Tro_Mix()
    {
        Count(3);
    }
    public void Tro_Dance()
    {
        Count(4);
    }
    public void Tro_Cupid()
    {
        Count(5);
    }
    public void Tro_Mimic()
    {
        Count(6);
    }
    public void Tro_Egg()
    {
        Count(7);
    }

    void Count(int i)
    {
        PF.CountPlus(countKey[i], 1);
        Check(i);
    }

    long Progress(int i)
    {
        if (i == 0)
        {
            // 도감에 등록된 둘기 수
            int n = 0;
            for (int a = 0; a < PF.dovePrefab.Length; a++)
            {
                if (ObscuredPrefs.GetBool("BOOLDOVE" + (a + 1), false)) n++;
            }
            return n;
        }
        if (i == 2) return ObscuredPrefs.GetLong("COIN", 0);
        return ObscuredPrefs.GetInt(countKey[i], 0);
    }

    /// <summary>
    /// Shows "progress / goal" and, when the goal is reached, the claim button (saved as TROBTN{i}).
    /// After the last goal the text says done and nothing more is offered.
    /// </summary>
    void Check(int i)
    {
        int level = ObscuredPrefs.GetInt(levelKey[i], 0);
        if (level >= goal[i].Length)
        {
            troText[i].text = "완료";
            return;
        }
        long now = Progress(i);
        troText[i].text = now.ToString("n0") + " / " + goal[i][level].ToString("n0");
        if (now >= goal[i][level] && !ObscuredPrefs.GetBool("TROBTN" + i, false))
        {
            troBtnActive[i].SetActive(true);
            ObscuredPrefs.SetBool("TROBTN" + i, true);
            ObscuredPrefs.Save();
        }
    }

    /// <summary>
    /// Claim button of trophy num: pays the level's reward, raises the level, hides the button and
    /// checks the next goal (which may show the button again at once).
    /// </summary>
    public void TroBtn(int num)
    {
        if (!ObscuredPrefs.GetBool("TROBTN" + num, false)) return;
        int level = ObscuredPrefs.GetInt(levelKey[num], 0);
        ObscuredPrefs.SetInt(levelKey[num], level + 1);
        ObscuredPrefs.SetBool("TROBTN" + num, false);
        ObscuredPrefs.Save();
        troBtnActive[num].SetActive(false);
        DiaGet(num, reward[level]);
        Check(num);
    }

    /// <summary>
    /// Flies the diamond from diaStartPos[pos] to the counter, then adds num to DIA. The coroutine
    /// runs on Prefs, so closing the panel that holds this component does not lose the diamonds.
    /// </summary>
    public void DiaGet(int pos, int num)
    {
        PF.StartCoroutine(DiaFly(pos, num));
    }

    IEnumerator DiaFly(int pos, int num)
    {
        dia.transform.DOKill();
        dia.transform.position = diaStartPos[pos].position;
        dia.SetActive(true);
        PF.EG.TextCreate(num, dia.transform);
        yield return new WaitForSeconds(0.3f);
        dia.transform.DOMove(finishPos.position, 0.8f);
        PF.SM.Dia();
        yield return new WaitForSeconds(0.8f);
        dia.SetActive(false);
        PF.EG.eggTextPrefab.SetActive(false);
        finishPos.DOScale(1.3f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        finishPos.DOScale(1f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        finishPos.localScale = new Vector2(1f, 1f);

        PF.CountPlus("DIA", num);
        PF.DiaCreate();
    }
}
