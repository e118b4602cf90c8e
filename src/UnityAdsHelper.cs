/*
 * Runs the rewarded-video buttons: AdsBtn stores which reward a button stands for in adsNum,
 * ShowRewardedAd plays the "rewardedVideo" placement, and HandleShowResult grants that reward.
 * Rewards 0 and 1 then start a cooldown kept in ObscuredPrefs as an "ADS"+index flag and an
 * "ADSTIMECOUNT"+index counter. TimeCount lowers the counter every second, and TextCreate shows it
 * as mm:ss. The values are saved, so a cooldown goes on after a restart, and Start disables any
 * button whose flag is still set.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;

public class UnityAdsHelper : MonoBehaviour {
	public Button[] BtnArr;
	public GameObject[] BtnArr2;
	public Text[] BtnText,freeText;
	/// <summary>
	/// Picks the branch in HandleShowResult. The result callback reads it later, so AdsBtn must set
	/// it before ShowRewardedAd.
	/// </summary>
	public ObscuredInt adsNum;// 광고 타입
	ObscuredFloat minute, second;
	Prefs PF;
	Egg EG;
	public ObscuredBool eggDiaDouble = false;

	private void Awake()
	{
		PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
		EG = GameObject.Find("EggIdle").GetComponent<Egg>();
	}

	private void Start()
	{
		// Only index 0 also restores PF.isAdsCoin. BtnArr2[i] is the overlay shown over a locked
		// button.
		for (int i = 0; i < BtnArr.Length; i++)
		{
			ObscuredBool isAds = ObscuredPrefs.GetBool("ADS" + i, false);
			adsNum = i;

			if (isAds)
			{
				if (i == 0) PF.isAdsCoin = true;

				BtnArr[i].interactable = false;
				BtnArr2[i].SetActive(true);
			}
		}

		StartCoroutine(TimeCount());

		InternetOnOFf();
	}

	/// <summary>
	/// Locks only buttons 0 and 1 when offline. Rewards 2 and 3 stay usable.
	/// </summary>
	public void InternetOnOFf() {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			BtnArr[0].interactable = false;
			BtnArr[1].interactable = false;

			BtnArr2[0].SetActive(true);
			BtnArr2[1].SetActive(true);

			freeText[0].text = "인터넷 연결 후";
			freeText[1].text = "재시작 해주세요.";
		}
	}

	/// <summary>
	/// Returns false and locks buttons 0 and 1 when the placement is not ready. With no connection,
	/// the limit message is replaced by the offline message.
	/// </summary>
	bool IsReadyFalse() {
		if(!Advertisement.IsReady("rewardedVideo")) {
			BtnArr[0].interactable = false;
			BtnArr[1].interactable = false;

			BtnArr2[0].SetActive(true);
			BtnArr2[1].SetActive(true);

			freeText[0].text = "1일 횟수 초과";
			freeText[1].text = "1일 횟수 초과";

			if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable) {
				freeText[0].text = "인터넷 연결 후";
				freeText[1].text = "재시작 해주세요.";
			}

			return false;
		}

		return true;
	}

	public void ShowRewardedAd()
	{
		// With the no-ads purchase, the reward is granted at once as a Finished result. If the
		// purchase is absent and the placement is not ready, nothing happens.
		if (ObscuredPrefs.GetBool("INAPPBUYNOADS", false))
		{
			ShowResult result = ShowResult.Finished;
			HandleShowResult(result);
		}
		else if (Advertisement.IsReady("rewardedVideo"))
		{
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
	{
		switch (result)
		{
			case UnityEngine.Advertisements.ShowResult.Finished:
				if (adsNum == 0)
				{
					// Setting the flag starts the cooldown, and TimeCount picks it up on its next
					// tick.
					ObscuredPrefs.SetBool("ADS" + adsNum, true);// 코인 광고 시간 체크
					ObscuredPrefs.Save();
					BtnArr[adsNum].interactable = false;
					BtnArr2[adsNum].SetActive(true);
					PF.isAdsCoin = true;
				}
				else if (adsNum == 1)// 다이아 광고 시간 체크
				{
					ObscuredPrefs.SetBool("ADS" + adsNum, true);
					ObscuredPrefs.Save();
					BtnArr[adsNum].interactable = false;
					BtnArr2[adsNum].SetActive(true);

					ObscuredInt dia = 3;// 광고 추가 다이아 3개

					dia += PF.adsDia;
					// Range(1, 101) returns 1 to 100, so DIA_DOUBLE_BUY acts as a percent chance.
					// For example, with a value of 30, rolls of 1 to 30 turn 3+2=5 into 10.
					if (UnityEngine.Random.Range(1, 101) <= ObscuredPrefs.GetInt("DIA_DOUBLE_BUY", 0)) dia *= 2;

					PF.TP.DiaGet(STATE_NUMBER.ReceiveDouble, dia);
				}
				else if (adsNum == 2)
				{
					// Both factors are cast to long before multiplying, so the product is computed
					// in 64 bits. nowDoveCount must be at least 1 to index doveBuyPrice.
					StartCoroutine(EG.EggGet(STATE_NUMBER.Coin, (long)PF.doveBuyPrice[PF.nowDoveCount - 1] * (long)PF.eggCoin));
				}
				else if (adsNum == 3)
				{
					ObscuredInt dia = 5;

					// The doubling is used once: 5 becomes 10, then the flag is cleared.
					if (eggDiaDouble)
					{
						dia *= 2;
						eggDiaDouble = false;
					}

					StartCoroutine(EG.EggGet(STATE_NUMBER.Egg, (int)dia));
				}
				
				break;

			case UnityEngine.Advertisements.ShowResult.Skipped:
				break;

			case UnityEngine.Advertisements.ShowResult.Failed:
				break;
		}
	}

	public void AdsBtn(int num)
	{
		adsNum = num;
	}

	IEnumerator TimeCount()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);

			// 코인 획득 광고 처리
			if (ObscuredPrefs.GetBool("ADS" + 0, false))
			{
				// The counter defaults to PF.adsDouble. It runs down to -1 before the reset, so a
				// start of 300 lasts 301 ticks.
				ObscuredInt timeCountCoin = ObscuredPrefs.GetInt("ADSTIMECOUNT" + 0, (int)PF.adsDouble);

				timeCountCoin = timeCountCoin - 1;
				ObscuredPrefs.SetInt("ADSTIMECOUNT" + 0, timeCountCoin);

				if (timeCountCoin < 0)
				{
					ObscuredPrefs.SetBool("ADS" + 0, false);
					ObscuredPrefs.SetInt("ADSTIMECOUNT" + 0, (int)PF.adsDouble);
					BtnArr[0].interactable = true;
					BtnArr2[0].SetActive(false);
					PF.isAdsCoin = false;
				}

				// Receives the decremented value, but TextCreate re-reads the stored counter.
				// After a reset it shows the full period.
				TextCreate(0, timeCountCoin);
				ObscuredPrefs.Save();
			}
			
			// 다이아 획득 광고 처리
			if (ObscuredPrefs.GetBool("ADS" + 1, false))
			{
				// The diamond cooldown uses a fixed default of 300 seconds.
				ObscuredInt timeCountDia = ObscuredPrefs.GetInt("ADSTIMECOUNT" + 1, 300);

				timeCountDia = timeCountDia - 1;
				ObscuredPrefs.SetInt("ADSTIMECOUNT" + 1, timeCountDia);

				if (timeCountDia < 0)
				{
					ObscuredPrefs.SetBool("ADS" + 1, false);
					ObscuredPrefs.SetInt("ADSTIMECOUNT" + 1, 300);
					BtnArr[1].interactable = true;
					BtnArr2[1].SetActive(false);
				}

				TextCreate(1, timeCountDia);
				ObscuredPrefs.Save();
			}
		}
	}

	public void TextCreate(int num, int timeCount)
	{
		// 코인 획득 광고 쿨타임 텍스트 표시
		if (num == 0)
		{
			// Integer division then modulo splits the seconds. For example, 125 gives 02:05.
			minute = Mathf.FloorToInt(ObscuredPrefs.GetInt("ADSTIMECOUNT" + num, (int)PF.adsDouble) / 60);
			second = ObscuredPrefs.GetInt("ADSTIMECOUNT" + num, (int)PF.adsDouble) % 60;

			BtnText[num].text = "<size=45>5분동안 깃털 2배</size>\n쿨타임 " + string.Format("{0:00}:{1:00}", minute, second) + "\n깃털2배를 위해 광고시청";

			// Later checks overwrite earlier text, so ability 18 wins over ability 4.
			if (PF.isAbility[4])
			{
				BtnText[num].text = "<size=45>7분동안 깃털 2배</size>\n쿨타임 " + string.Format("{0:00}:{1:00}", minute, second) + "\n깃털2배를 위해 광고시청";
			}

			if (PF.isAbility[18])
			{
				BtnText[num].text = "<size=45>10분동안 깃털 2배</size>\n쿨타임 " + string.Format("{0:00}:{1:00}", minute, second) + "\n깃털2배를 위해 광고시청";
			}
		}
		// 다이아 획득 광고 쿨타임 텍스트 표시
		else if (num == 1)
		{
			minute = Mathf.FloorToInt(ObscuredPrefs.GetInt("ADSTIMECOUNT" + num, 300) / 60);
			second = ObscuredPrefs.GetInt("ADSTIMECOUNT" + num, 300) % 60;

			BtnText[num].text = "<size=45>다이아 3개 받기</size>\n쿨타임 " + string.Format("{0:00}:{1:00}", minute, second) + "\n다이아 3개를 위해 광고시청";

			if (PF.isAbility[5])
			{
				BtnText[num].text = "<size=45>다이아 3+" + PF.adsDia + "개 받기</size>\n쿨타임" +
					string.Format("{0:00}:{1:00}", minute, second) + "\n다이아 3+" + PF.adsDia + "개를 위해 광고시청";
			}
		}
	}
}
