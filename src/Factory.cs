using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class Factory : MonoBehaviour
{
    //보물을 누르면 작동할 효과 창
    public GameObject treasurePanel = null;
    //보물 보유 잠금을 반영하는 버튼
    public GameObject[] treasureBtn = null;
    //보물 설명을 할 text 컴포넌트
    public Text treasureText = null;

    //보물 잠금해제한 순서대로 표기될 텍스트
    private string[] treasureName = null;

    //PlayerPrefs 스크립트 컴포넌트를 가져옵니다.
    private Prefs PF = null;

    //PlayerPrefs 객체를 찾아옵니다
    void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }
    
    //텍스트를 배열에 순서대로 입력합니다.
    //보유한 보물의 버튼을 활성화합니다.
    void Start()
    {
        // The order must match the treasureBtn indices and the TREASURE{i} keys; num in
        // TreasureTextBtn indexes this array.
        treasureName = new string[] {"깃털펜", "화살", "빗자루", "깃털 베개", "카우보이 모자", "둘기털 패딩", "가면", "깃털넥타이", "나이깃 농구화" };

        BtnActive();
    }
    
    void BtnActive()
    {
        // Reset before summing so repeat calls do not add the bonus twice.
        PF.factoryPercent = 0.0f;

        for (int i = 0; i < treasureBtn.Length; i++)
        {
            if (ObscuredPrefs.GetBool("TREASURE" + i, false))
            {
                // Treasure i adds (i + 1) × 3%, matching the text in TreasureTextBtn: treasure 0
                // gives 3%, treasure 8 gives 27%.
                PF.factoryPercent += (i + 1)*0.03f;
                treasureBtn[i].SetActive(true);
            }
        }
    }

    //보물 누르고 보여줄 PanelActive() 메소드 입니다. 인스펙터에서 Panel활성화 버튼에 등록합니다.
    public void PanelActive()
    {
        treasurePanel.SetActive(true);
    }

    //보물누르고 이동하는 GoFactoryBtn() 메소드 입니다. 인스펙터에서 이동 버튼에 등록합니다.
    public void GoFactoryBtn()
    {
        SceneManager.LoadScene("Paradise");
    }

    //보물 오브젝트를 가리키면 보물 이름과 성질이 text창에 표시됩니다.
    public void TreasureTextBtn(int num)
    {
        treasureText.text = treasureName[num] + " : 쪼는 깃털량 " + (num + 1) * 3 + "% 증가";
    } 
}
