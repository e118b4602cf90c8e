/*
 * Places three gauge bars beside their targets and provides coroutines, which callers must start,
 * that fill each bar once per second over a given duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GageBar : MonoBehaviour {

	public Image minicBar;
	public Image beaverBar;
	public Image cupidBar;
	public GameObject mimicPos;
	public GameObject beaverPos;
	public GameObject cupidPos;
	public Transform mimicTr;
	public Transform beaverTr;
	public Transform cupidTr;
	public GameObject cupidOnOff;


	void Start(){
		// Offsets are in world units: the mimic gauge sits left of its target, the beaver and
		// cupid gauges to the right, and the cupid toggle above its gauge.
		mimicPos.transform.position = new Vector2(mimicTr.position.x - 0.5f, mimicTr.position.y);
		beaverPos.transform.position = new Vector2(beaverTr.position.x + 0.5f, beaverTr.position.y);
		cupidPos.transform.position = new Vector2(cupidTr.position.x+0.7f, cupidTr.position.y - 0.2f);
		cupidOnOff.transform.position = new Vector2(cupidTr.transform.position.x+0.8f,cupidPos.transform.position.y + 0.7f);
	}

	//미믹생존시간 진행하는 코루틴
	public IEnumerator mimicTime(float maxTime){
		// Fill is elapsed whole seconds over maxTime; the loop runs while time <= maxTime, so a
		// maxTime of 10 takes 11 ticks, the last setting 11/10.
		float time = 0f;
		while(time <= maxTime){
			yield return new WaitForSeconds(1f);
			time++;
			minicBar.fillAmount = time/maxTime;
		}
	}

	//비버쫓기시간 진행하는 코루틴
	public IEnumerator beaverTime(float maxTime){
		// Same timing as mimicTime; the bar keeps its previous fill until the first tick, one
		// second in.
		float time = 0f;
		while(time <= maxTime){
			yield return new WaitForSeconds(1f);
			time++;
			beaverBar.fillAmount = time/maxTime;
		}
	}

	//큐핏 버프 진행하는 코루틴
	public IEnumerator cupidTime(float maxTime){
		// Uses time < maxTime, so a maxTime of 10 ends after 10 ticks with the bar exactly full.
		float time = 0f;
		while(time < maxTime){
			yield return new WaitForSeconds(1f);
			time++;
			cupidBar.fillAmount = time/maxTime;
		}
	}	
}
