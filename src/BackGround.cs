/*
 * Drives a shop screen with four tabs and a background picker that previews, buys and applies
 * paired background sprites. One index, count, is shared by BG_Btn, BuyBtn, SelectBtn and
 * bgPanelOpen, so each acts on whichever background was last previewed. Ownership of background i
 * is stored in the ObscuredPrefs bool ISBGBUY followed by i, and the applied background in the int
 * SELECTBG. Start marks index 0 as owned and shows the saved background. The buy and select
 * buttons are shown one at a time, and the select button's colour and label tell whether the
 * previewed background is the applied one.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class BackGround : MonoBehaviour {

    /// <summary>
    /// Tab buttons indexed like the PanelChange cases 0 to 3; the selected tab is painted gray.
    /// </summary>
    public Image[] BtnArr;
    /// <summary>
    /// Original tab colours cached in Start; BtnColor reads this array, so PanelChange depends on
    /// Start having run.
    /// </summary>
    Color[] btnColor;
    private Color redBtn = new Color(231f/255f, 217f/255f, 28f/255f);
    private Color yellowBtn = new Color(236f/255f, 145f/255f, 145f/255f);

    public ScrollRect itemScroll;
    public Image itemPanelAlpha;
    public RectTransform bgPanel;
    public RectTransform itemPanel;
    public RectTransform goldPanel;
    public RectTransform bgmPanel;

    public Image[] backImage;
    public Sprite[] bgSpArr_0;
    public Sprite[] bgSpArr_1;
    public GameObject buyBtn;
    public GameObject selcetBtn;
    public Text selectText;

    /// <summary>
    /// Index of the previewed background, from 0 to bgSpArr_0.Length-1; it is not saved, so it
    /// restarts at 0 on each Start.
    /// </summary>
    int count = 0;

    Prefs PF;

    /// <summary>
    /// PF is resolved once here from the GameObject named PlayerPrefs and used by the tab and
    /// purchase methods.
    /// </summary>
    void Awake(){
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    void Start(){
        count = 0;
        SelectBG();
        // Background 0 always counts as owned, so there is always one background that can be
        // applied.
        ObscuredPrefs.SetBool("ISBGBUY"+0,true);
        ObscuredPrefs.Save();
        // Colours are cached before tab 0 is grayed, so the cache holds each tab's unselected
        // look.
        btnColor = new Color[BtnArr.Length];
        for(int i=0; i<BtnArr.Length; i++){
            btnColor[i] = BtnArr[i].color;
        }

        BtnArr[0].color = Color.gray;
    }
    
    private void BtnColor() {
        for(int i=0; i<BtnArr.Length; i++){
            BtnArr[i].color = btnColor[i];
        }
    }

    /// <summary>
    /// Shows one of four panels, grays its tab and points the scroll view at it. Case 1 keeps the
    /// previous scroll content and makes itemPanelAlpha almost transparent; values outside 0 to 3
    /// do nothing.
    /// </summary>
    public void PanelChange(int isbgPanel){
        switch(isbgPanel) {
            case 0:
                BtnColor();
                BtnArr[0].color = Color.gray;
                bgPanel.gameObject.SetActive (false);
                itemPanel.gameObject.SetActive (true);
                goldPanel.gameObject.SetActive(false);
                bgmPanel.gameObject.SetActive(false);
                itemScroll.content = itemPanel;
                itemPanelAlpha.color = new Color (104f/255f,176f/255f,236f/255f,255f);
                break;
            case 1:
                BtnColor();
                BtnArr[1].color = Color.gray;
                bgPanel.gameObject.SetActive (true);
                itemPanel.gameObject.SetActive (false);
                goldPanel.gameObject.SetActive(false);
                bgmPanel.gameObject.SetActive(false);
                itemPanelAlpha.color = new Color (0f,0f,0f,1f/255f);
                break;
            case 2:
                BtnColor();
                BtnArr[2].color = Color.gray;
                bgPanel.gameObject.SetActive (false);
                itemPanel.gameObject.SetActive (false);
                goldPanel.gameObject.SetActive(false);
                bgmPanel.gameObject.SetActive(true);
                itemScroll.content = bgmPanel;
                itemPanelAlpha.color = new Color (104f/255f,176f/255f,236f/255f,255f);
                break;
            case 3:
                BtnColor();
                BtnArr[3].color = Color.gray;
                bgPanel.gameObject.SetActive (false);
                itemPanel.gameObject.SetActive (false);
                goldPanel.gameObject.SetActive(true);
                bgmPanel.gameObject.SetActive(false);
                itemScroll.content = goldPanel;
                itemPanelAlpha.color = new Color (104f/255f,176f/255f,236f/255f,255f);
                // Opening the gold tab also calls PF.GI.LastDoveCount.
                PF.GI.LastDoveCount();
                break;
        }        
    }

    /// <summary>
    /// Steps the preview and wraps at both ends: with five sprites, forward from 4 gives 0 and back
    /// from 0 gives 4. bgSpArr_1 must be at least as long as bgSpArr_0.
    /// </summary>
    public void BG_Btn(bool arrow){
        
        if(arrow){
            if(count == bgSpArr_0.Length-1){
                count = 0;
            }else{
                count++;
            }
        }
        else if(!arrow){
            if(count == 0){
                count = bgSpArr_0.Length-1;
            }else{
                count--;
            }
        }

        backImage[0].sprite = bgSpArr_0[count];
        backImage[1].sprite = bgSpArr_1[count];

        // Owned: show the select button, marked as current if the index matches SELECTBG,
        // otherwise as apply. Not owned: show only the buy button.
        if(ObscuredPrefs.GetBool("ISBGBUY"+count, false) == true){
            buyBtn.SetActive(false);
            selcetBtn.SetActive(true);

            if(ObscuredPrefs.GetInt("SELECTBG",0) == count){
                selcetBtn.GetComponent<Image>().color = yellowBtn;
                selectText.text = "현재배경";
            }else{
                selcetBtn.GetComponent<Image>().color = redBtn;
                selectText.text = "적용하기";
            }
        }else{
            buyBtn.SetActive(true);
            selcetBtn.SetActive(false);
        }
    }

    public void BuyBtn(){
        // Reads the stored diamond count directly; the price of 100 needs at least 100 diamonds.
        ObscuredInt dia = ObscuredPrefs.GetInt("DIA",0);

        if(dia >= 100){ //100다이아
            PF.CountSub("DIA",100);
            PF.DiaCreate();
            ObscuredPrefs.SetBool("ISBGBUY"+count, true);
            ObscuredPrefs.Save();
            buyBtn.SetActive(false);
            selcetBtn.SetActive(true);
            selcetBtn.GetComponent<Image>().color = redBtn;
            selectText.text = "적용하기";
            PF.SM.BuyBTN();
        }else{
            PF.WarningPanel("다이아가 부족합니다.");
            // The failure coroutine runs on this component, so it stops if this object is
            // deactivated.
            StartCoroutine(PF.DiaFail());
        }
    }

    /// <summary>
    /// Saves the previewed index as the applied background and switches the button to its current
    /// state without changing the sprites.
    /// </summary>
    public void SelectBtn(){
        ObscuredPrefs.SetInt("SELECTBG",count);
        ObscuredPrefs.Save();
        buyBtn.SetActive(false);
        selcetBtn.SetActive(true);
        selcetBtn.GetComponent<Image>().color = yellowBtn;
        selectText.text = "현재배경";
    }

    /// <summary>
    /// Called from Start; the saved index must lie within both sprite arrays.
    /// </summary>
    public void SelectBG(){ //적용할 배경(저장만하는)
        int selectBG = ObscuredPrefs.GetInt("SELECTBG",0);
        backImage[0].sprite = bgSpArr_0[selectBG];
        backImage[1].sprite = bgSpArr_1[selectBG];        
    }

    /// <summary>
    /// Works like BG_Btn without stepping, except that an unowned background leaves the buy and
    /// select buttons as they were.
    /// </summary>
    public void bgPanelOpen(){ //보고있던 배경
        backImage[0].sprite = bgSpArr_0[count];
        backImage[1].sprite = bgSpArr_1[count];

        if(ObscuredPrefs.GetBool("ISBGBUY"+count, false) == true){
            buyBtn.SetActive(false);
            selcetBtn.SetActive(true);

            if(ObscuredPrefs.GetInt("SELECTBG",0) == count){
                selcetBtn.GetComponent<Image>().color = yellowBtn;
                selectText.text = "현재배경";
            }else{
                selcetBtn.GetComponent<Image>().color = redBtn;
                selectText.text = "적용하기";
            }
        }
    }
}
