/*
 * Drives an on-screen tutorial and tip panel whose progress is stored in ObscuredPrefs under the
 * TUTORIAL step index and the ISTUTO and ISTUTOMUTANT flags. Awake must find the Prefs object
 * before TutoTextStart is called, since the reward, tutorial-step and tip paths use it. Each call
 * to TutoTextStart advances the tutorial from the player's dove counts, grants the one-time mutant
 * reward, or shows a random tip. A coroutine moves the pointing finger between the first two doves
 * during the merge step.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class Tutorial : MonoBehaviour
{
	public Transform finger;

	public Transform[] fingerPos;

	public Animator fingerAni;

	public Text tutoText;

	/// <summary>
	/// Indexed directly by the saved TUTORIAL step, so it needs an entry for every step from 0 to
	/// 6; the message at 6 is the last one shown before the tutorial ends.
	/// </summary>
	string[] tutoContents;

	string[] tipArr;

	/// <summary>
	/// Counts calls in the click-through steps and in Tip, and is reset to 0 after every second
	/// call; it is not saved, so it restarts at 0 on each load.
	/// </summary>
	int tutoCount;

	Prefs PF;

	void Awake()
	{
		PF = GameObject.Find ("PlayerPrefs").GetComponent<Prefs> ();
	}

	void Start () 
	{
		tutoContents = new string[]
		{
			"먹이주기 버튼을 눌러 먹이를 주고 비둘기를 불러보세요.",
			"비둘기 한마리를 더 불러보세요.",
			"비둘기를 손가락으로 잡고 겹쳐보세요.",
			"아이템 버튼을 누르고 둘기 최대치 증가를 구매해보세요.",
			"짝짝짝!!! 제일 기본적인 게임방법을 모두 배우셨어요!!",
			"같은 비둘기 두마리를 합치면 다음단계의 비둘기가 등장합니다.",
			"비둘기를 열심히 키워보세요!",
		};

		tipArr = new string[]
		{
			"더는 합칠 둘기가 없다면 둘기 최대치를 업그레이드하세요.",
			"깃털을 더 빨리 모으고 싶다면 쪼는 시간 감소를 업그레이드하세요.",
			"먹이를 더 많이 보관하고 싶다면 먹이 최대치 증가를 업그레이드하세요.",
			"먹이가 너무 천천히 생성되나요? 먹이 생성시간 감소를 업그레이드하세요.",
			"빠르게 다음 둘기로 가는 방법!! 먹이를 업그레이드해보세요!",
			"먹이는 안 모이고… 깃털은 부족한가요? 먹이 충전을 해보세요!",
			"햄스터 매직으로 한번에 2단계 상승한 둘기를 만나보세요~!",
			"큐피트가 합치는걸 도와줄 거예요~!!",
			"둘기들이 신나서 쪼는 모습이 보고 싶으신가요? DJ 비버를 불러보세요.",
			"다이아 상자에서 다이아를 얻어보세요.",
			"먹이 없이 둘기를 부르는 방법!!! 둘기구매☆절찬 판매 중",
			"비둘기 알을 깨면 좋은 일이 일어납니다~!!",
			"도감을 제일 먼저 모으는 사람은 누구일까요??",
			"업적을 틈틈이 깨면 다이아 모으는 재미가 쏠쏠해요.",
			"깃털을 많이 모으고 싶으신가요?? 깃털 2배가 있습니다.",
			"랭킹 버튼을 눌러 다른 사람들과 경쟁해 보세요.",
			"찰칵찰칵~~!! 예쁘게 찍힌 둘기를 여기저기 자랑해 보세요.",
			"도토리랩은 2인 개발팀입니다~!!",
			"☆긴급속보★ 도토리랩 페이스북과 카페에서 '쿠폰'을 알려준다고 합니다.",
			"도토리랩 페이지에 좋아요~b 눌러주세요.",
			"공식카페에 오셔서 자랑도 하고, 꿀팁도 얻어가세요~그리고 쿠폰도!!",
			"귀여운 게임을 좋아하신다면, '전설의블럭'을 다운받아 보세요~!",
			"비둘기의 새끼는 참새일까요?                               No….",
			"비둘기는 영어로 dove(도-브)",
			"새로운 아이디어가 있다면 카페에 남겨주세요~!!",
			"버그 제보는 카페에 남겨주세요~!!",
			"동영상 광고는 하루 25회 시청 가능해요!(초기화:처음 광고 본 시간)",
			"햄스터 매직으로 새로운 둘기는 나오지않아요!!!!",
			"15번째 둘기부터 초당 획득 깃털이 보여요~!!",
			"변종둘기는 능력을 가지고 있어요!!!",
			"변종둘기에는 어떤 능력이 숨겨져있을까요?",
			"큐피트를 쉬게하고싶다면 옆에 하트를 눌러보세요~!!",
			"자동먹이주기를 쉬게하고싶다면 AUTO를 눌러보세요!!",
		};

		tutoText.text = tutoContents [ObscuredPrefs.GetInt ("TUTORIAL", 0)];
	}

	public void TutoTextStart()
	{
		if(ObscuredPrefs.GetBool("ISTUTO",true))
		{
			Tuto();
		}
		else if (ObscuredPrefs.GetBool ("ISTUTOMUTANT", true))
		{
			// This branch is reached only after ISTUTO is false and runs once, because
			// ISTUTOMUTANT is cleared and saved below, so later calls fall through to Tip.
			PF.CountPlus ("DIA", 10);
			PF.DiaCreate ();
			ObscuredPrefs.SetBool ("ISTUTOMUTANT", false);
			PF.isAbility [0] = true;
			ObscuredPrefs.SetInt ("GPGSMUTANT", ObscuredPrefs.GetInt ("GPGSMUTANT") + 1);
			ObscuredPrefs.SetBool ("MUTANTOPEN1", true);
			ObscuredPrefs.Save ();

			PF.MD.DogamSet (1);
		}
		else
		{
			Tip();
		}
	}

	void Tuto()
	{
		// a is read once, so the later checks compare against the step at entry while two of them
		// reread the saved value; for example, at step 0 with one dove present and doveCount at 2,
		// a single call moves the step to 1 and then to 2.
		int a = ObscuredPrefs.GetInt ("TUTORIAL", 0);

		if(a ==0||a==1||a==2||a==3)
		{
			if(a==0)
			{
				finger.position = fingerPos[0].position;
				finger.localScale = fingerPos[0].localScale;
			}
			if(PF.nowDoveCount>=1&&a>=0&&a<2)
			{
				ObscuredPrefs.SetInt("TUTORIAL",1);
			}

			if(ObscuredPrefs.GetInt("TUTORIAL",0)==1&&PF.doveCount>=2)
			{
				finger.localScale = Vector2.one;
				fingerAni.Stop();
				StartCoroutine(doveTodove());
				ObscuredPrefs.SetInt("TUTORIAL",2);
			}
			if(PF.nowDoveCount >= 2 && a >= 2)
			{
				fingerAni.Rebind();
				finger.gameObject.SetActive(false);
				ObscuredPrefs.SetInt("TUTORIAL",3);
			}
			// Step 3 ends once the dove maximum has been raised above the default of 5 read here.
			if(ObscuredPrefs.GetInt("DOVEMAXCOUNT",5) >=6&& a >= 3)
			{
				ObscuredPrefs.SetInt("TUTORIAL",4);
			}
			ObscuredPrefs.Save ();
			tutoText.text = tutoContents [ObscuredPrefs.GetInt ("TUTORIAL", 0)];
		}

		else if(a>=6)
		{
			if (!ObscuredPrefs.GetBool ("ISTUTOMUTANT", true)) 
			{
				PF.TutorialCreate (false);
			}
			ObscuredPrefs.SetBool("ISTUTO",false);
			ObscuredPrefs.Save ();
		}
		else
		{
			// Steps 4 and 5 need no player action: each advances after every second call, so step
			// 6 is reached after four calls.
			tutoCount++;

			if (tutoCount >= 2) 
			{
				tutoCount = 0;
				a++;
				ObscuredPrefs.SetInt ("TUTORIAL", a);
				ObscuredPrefs.Save ();
				tutoText.text = tutoContents [ObscuredPrefs.GetInt ("TUTORIAL", 0)];
			}
		}


	}

	IEnumerator doveTodove()
	{
		while(true)
		{
			// Needs at least two entries in doveList; each pass places the finger 0.5 units below
			// the first dove and tweens it over 1 second to the same spot under the second, then
			// waits 1.5 seconds, leaving a 0.5-second pause before the next pass.
			finger.position = new Vector2(PF.doveList[0].transform.position.x,PF.doveList[0].transform.position.y-0.5f);
			finger.DOMove (new Vector2(PF.doveList[1].transform.position.x,PF.doveList[1].transform.position.y-0.5f), 1f);
			yield return new WaitForSeconds(1.5f);
		}
	}

	void Tip()
	{
		int a = Random.Range(0,tipArr.Length);
		tutoText.text = tipArr[a];

		tutoCount++;
		// Each second tip calls TutorialCreate(false).
		if(tutoCount>1)
		{
			tutoCount = 0;
			PF.TutorialCreate(false);
		}
	}
}
