/*
 * Lets the player buy background tracks for 100 diamonds and choose which one plays. Start and
 * BGMStart set the button states from saved flags. BuyBtn and SelectBtn change those flags and the
 * audio through the shared Prefs component.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class BGMItem : MonoBehaviour
{
    //구매하기 버튼, 선택하기 버튼, 배경음악 선택시 텍스트 변경을 위한 text 컴포넌트를 받아옵니다.
    public GameObject[] buyBtn;
    public GameObject[] selectBtn;
    public Text[] selectText;

    //저장값을 가져옵니다.
    private Prefs PF = null;

    //버튼 색상 변경을 위한 변수 입니다.
    Color redBtn = new Color(0.90588236f, 0.8509804f, 0.10980392f);
    Color yellowBtn = new Color(0.9254902f, 0.5686275f, 0.5686275f);

    //PlayerPrefs 오브젝트의 Prefs 스크립트 컴포넌트 속성을 가져옵니다.
    void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    void Start()
    {
        // Tracks 0 and 1 are marked bought on every Start, so they can always be selected. The
        // flags are saved before BGMStart reads them.
        ObscuredPrefs.SetBool("ISBGMBUY" + 0, true);
        ObscuredPrefs.SetBool("ISBGMBUY" + 1, true);
        ObscuredPrefs.Save();

        BGMStart();
    }

    void BGMStart()
    {
        // buyBtn, selectBtn and selectText are indexed together, so each must be at least as long
        // as buyBtn. Entries for tracks not bought keep their inspector state.
        for (int i = 0; i < buyBtn.Length; i++)
        {
            if (ObscuredPrefs.GetBool("ISBGMBUY" + i, false))
            {
                buyBtn[i].SetActive(false);
                selectBtn[i].SetActive(true);

                // BGMSELECT defaults to 0, so with nothing saved the first track is marked as
                // current.
                if (i == ObscuredPrefs.GetInt("BGMSELECT", 0))
                {
                    selectBtn[i].GetComponent<Image>().color = yellowBtn;
                    selectText[i].text = "현재 배경음악";
                }
                else
                {
                    selectBtn[i].GetComponent<Image>().color = redBtn;
                    selectText[i].text = "적용하기";
                }
            }
        }
    }

    //아이템을 눌러 구매 여부를 체크합니다. 다이아가 100개 이상 보유시 구입이 가능합니다.
    public void BuyBtn(int num)
    {
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA", 0);
        // Buying only marks the track as owned and gives its button the not-current look. The
        // track does not start playing until SelectBtn is called.
        if (dia >= 100)
        {
            PF.CountSub("DIA", 100);
            PF.DiaCreate();

            ObscuredPrefs.SetBool("ISBGMBUY" + num, true);
            ObscuredPrefs.Save();

            buyBtn[num].SetActive(false);

            selectBtn[num].SetActive(true);
            selectBtn[num].GetComponent<Image>().color = redBtn;
            selectText[num].text = "적용하기";
            PF.SM.BuyBTN();
        }
        else
        {
            //다이아 부족 텍스트
            PF.WarningPanel("다이아가 부족합니다.");
            StartCoroutine(PF.DiaFail());
        }
    }

    //배경음악을 선택하는 함수 입니다.
    public void SelectBtn(int num)
    {
        ObscuredPrefs.SetInt("BGMSELECT", num);
        ObscuredPrefs.Save();

        // The clip index is read back from the value just saved, so num must also be a valid index
        // into PF.SM.BG.
        PF.SM.AS.clip = PF.SM.BG[ObscuredPrefs.GetInt("BGMSELECT", 0)];
        PF.SM.AS.Play();

        // Play always runs first. When ISBGM is false the clip is paused at once, so the choice is
        // stored without sound.
        if (!ObscuredPrefs.GetBool("ISBGM", true))
        {
            PF.SM.AS.Pause();
        }

        // Every select button is restyled, including hidden ones for tracks not yet bought.
        for (int i = 0; i < selectBtn.Length; i++)
        {
            if (i == num)
            {
                selectBtn[i].GetComponent<Image>().color = yellowBtn;
                selectText[i].text = "현재 배경음악";
            }
            else
            {
                selectBtn[i].GetComponent<Image>().color = redBtn;
                selectText[i].text = "적용하기";
            }
        }
    }
}
