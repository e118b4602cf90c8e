/*
 * Repeatedly waits out an auto-feed interval while filling foodAutoFilled once per second, then
 * throws food through PF.FD if auto feeding is on, sometimes twice.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class FoodAuto : MonoBehaviour {

    public Image foodAutoFilled;

    Prefs PF;

    /// <summary>
    /// Interval in seconds for each foodAutoPRICE level; the stored level must stay within these 17
    /// entries, 0 to 16.
    /// </summary>
    ObscuredFloat[] arrFoodAuto = new ObscuredFloat[] {30f,30f,29f,28f,27f,26f,25f,24f,23f,22f,21f,20f,19f,18f,17f,16f,15f};
    
    void Start(){
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        StartCoroutine(FoodAutoCoroutine());
        arrFoodAuto = new ObscuredFloat[] {30f,30f,29f,28f,27f,26f,25f,24f,23f,22f,21f,20f,19f,18f,17f,16f,15f};
    }

    IEnumerator FoodAutoCoroutine(){
        while(true){
            ObscuredInt price = ObscuredPrefs.GetInt("foodAutoPRICE",0);
            float time = 0f;
            ObscuredFloat autoTime = 0f;
            // Level 5 with a foodAutoMinus of 2 gives 26 - 2 = 24 seconds; the level is reread
            // each cycle, so an upgrade applies from the next cycle.
            autoTime = (ObscuredFloat)((float)arrFoodAuto[price] - (float)PF.foodAutoMinus);

            while(time <= autoTime){
                yield return new WaitForSeconds(1f);
                time++;
                foodAutoFilled.fillAmount = time / (float)autoTime;
            }

            foodAutoFilled.fillAmount = 0f;

            if(PF.isFoodAutoOnOff == true){
                PF.FD.FoodThrow();
                // A roll over 0 to 100: an autoFoodDoublePercent of 10 throws a second portion on
                // 10 of 101 values.
                if(Random.Range(0,101) < PF.autoFoodDoublePercent){ //자동 먹이주기 더블확률
                    PF.FD.FoodThrow();
                }
            }
        }
    }
}
