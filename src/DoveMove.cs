/*
 * Drags doves with the pointer and merges two doves with the same tag into the next tier. A merge
 * can also be a critical that skips a tier, and can roll a mutant unlock. Update picks a collider
 * on press, moves it while the button is held, and on release looks for a matching dove within 0.4
 * units. NewDove and RemoveDove keep PF's dove list, dove count and saved per-tier counts in step.
 * The static bMouseButtonDown flag links the press, drag and release frames, so a press on an EGG
 * or on empty space starts nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class DoveMove : MonoBehaviour
{
    //클릭한 콜라이더 정보를 담는 변수
    public Collider2D touchUp = null;
    //주변 콜라이더 정보를 담는 배열변수
    public Collider2D[] touchDown = null;

    //비둘기와 비둘기 합쳤을 때 나오는 파티클입니다.
    public GameObject smoke = null;
    //비둘기 주식 이펙트가 나오는 파티클 입니다.
    public GameObject fire = null;
    //떡상 이펙트가 나오는 애니메이션입니다.
    public Animator magicAni = null;

    //새로운 비둘기를 담아놓는 변수 입니다.
    private GameObject newDove = null;
    //비둘기와 비둘기 합쳤을 때 사라지는 파티클객체를 담아놓는 변수입니다.
    private GameObject smokeDie = null;

    //월드 좌표값을 담는 변수입니다. (비둘기의 좌표는 월드입니다.)
    private Vector3 wp;
    //메인 카메라 컴포넌트를 담는 변수입니다.
    private Camera cm = null;
    //PlayerPrefs객체의 스크립트 컴포넌트를 담는 변수입니다.
    private Prefs PF = null;

    //마우스 눌렀는지 체크하는 변수입니다.(isTouch를 건드릴수있는 것이 이 변수입니다.)
    public static bool bMouseButtonDown = false;


    void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
        cm = Camera.main;
    }

    void Update()
    {
        // Input is handled only while PF.isPanel is true and fewer than two touches are down.
        if (PF.isPanel && Input.touchCount < 2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 point = cm.ScreenToWorldPoint(Input.mousePosition);
                Vector2 point2D = new Vector2(point.x, point.y);
                touchUp = Physics2D.OverlapPoint(point2D);

                if (touchUp != null)
                {
                    if (touchUp.tag == "EGG")
                    {
                        return;
                    }
                    else
                    {
                        bMouseButtonDown = true;
                    }
                }
            }
            else if (bMouseButtonDown && (Input.GetMouseButtonUp(0)))
            {
                bMouseButtonDown = false;
                PF.DovePosSave();
                if (touchUp != null)
                {
                    touchUp.GetComponent<DoveEat>().isTouch = false;
                }

                // Merging needs a held dove that is not a cupid and PF.isPlusOnOff to be true.
                // Otherwise the release only saves positions and leaves the dove where it was
                // dropped.
                if (touchUp != null && !touchUp.GetComponent<DoveEat>().isCupid && PF.isPlusOnOff)
                {
                    touchUp.transform.DOKill();

                    // The circle also returns the held dove's own collider, which the gameObject
                    // inequality check skips.
                    touchDown = Physics2D.OverlapCircleAll(touchUp.transform.position, 0.4f);

                    for (int i = 0; i < touchDown.Length; i++)
                    {
                        if (touchDown[i].tag == "EGG")
                        {
                            continue;
                        }
                        
                        else if (!touchDown[i].GetComponent<DoveEat>().isCupid && touchUp.gameObject.tag == touchDown[i].gameObject.tag
                            && touchUp.gameObject != touchDown[i].gameObject && touchUp.gameObject.tag != "DOVE60")
                        {
                            //합치는 비둘기 삭제
                            RemoveDove(touchUp.gameObject);
                            // Both doves are removed before NewDove adds one, so doveCount falls
                            // by one overall. touchUp is still read afterwards; Destroy takes
                            // effect at the end of the frame, so its tag and position remain
                            // readable here.
                            RemoveDove(touchDown[i].gameObject);

                            // The tier index j is found by matching the held dove's tag against
                            // PF.dovePrefab. NewDove(j) then spawns dovePrefab[j + 1].
                            for (int j = 0; j < PF.dovePrefab.Length; j++)
                            {
                                if (PF.dovePrefab[j].gameObject.tag == touchUp.gameObject.tag)
                                {
                                    PF.SecondCoin(false, j);

                                    bool isFire = ObscuredPrefs.GetBool("ISFIREDOVE", false);

                                    if (isFire)
                                    {
                                        // FireDove returns true only after it has already spawned
                                        // the upgraded dove. On false, the normal merge result is
                                        // made here instead.
                                        if(!FireDove(j, touchUp.transform.position))
                                        {
                                            NewDove(j, smoke, touchUp.transform.position);
                                        }
                                    }
                                    else
                                    {
                                        NewDove(j, smoke, touchUp.transform.position);
                                    }
                                    
                                    PF.TP.Tro_Mix();
                                    PF.SM.Smoke();

                                    // Returning after the first match means one release merges at
                                    // most one pair, even if several doves with the same tag are
                                    // nearby.
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else if(bMouseButtonDown && touchUp != null && !touchUp.GetComponent<DoveEat>().isCupid)
            {
                // This branch runs on the held frames between press and release. DOKill runs every
                // frame so no tween pulls the dove away from the pointer, and isTouch stays true
                // until release.
                touchUp.transform.DOKill();

                wp = cm.ScreenToWorldPoint(Input.mousePosition);
                
                touchUp.GetComponent<DoveEat>().isTouch = true;

                // y follows the pointer only between -4.95 and 4.15. Outside that band only x
                // follows, so a pointer at y = 5 slides the dove sideways on its current row.
                if (wp.y <= 4.15f && wp.y >= -4.95f)
                {
                    touchUp.transform.position = new Vector2(wp.x, wp.y);
                }
                else
                {
                    touchUp.transform.position = new Vector2(wp.x, touchUp.transform.position.y);
                }
            }
        }
    }

    //합치기 연출 함수입니다. 파라미터로 비둘기 번호, 합치기 파티클, 합쳐진 둘기의 위치를 받습니다.
    public void NewDove(int dovePrefab, GameObject paticle, Vector2 newPos)
    {
        //돌연변이가 잠금해제 되어 있지 않은 비둘기라면 if문.
        bool isMutant = ObscuredPrefs.GetBool("MUTANTOPEN" + (dovePrefab + 2), false);
        // The roll runs only while this tier's mutant is still locked. Random.Range(0, mutant)
        // gives 0 to mutant - 1 and only 1 triggers, so the chance is 1 in mutant. For example,
        // mutantPercent 100 gives 1 in 100, or 1 in 50 after the INAPPBUYMUTANTDOVE purchase
        // halves it.
        if (!isMutant)
        {
            ObscuredInt mutant;
            if (ObscuredPrefs.GetBool("INAPPBUYMUTANTDOVE", false))
            {
                mutant = (ObscuredInt)((int)PF.mutantPercent * 0.5f);
            }
            else
            {
                mutant = PF.mutantPercent;
            }
            
            ObscuredInt rand = Random.Range(0, mutant);

            //일정 확률로 돌연변이 비둘기 속성 발현
            if (rand == 1)
            {
                // dovePrefab indexes the merged pair and dovePrefab + 1 is the new prefab.
                // dovePrefab + 2 is the number used in the MUTANTOPEN and DOVE keys and in the
                // panel calls.
                PF.isAbility[dovePrefab + 1] = true;
                PF.AbilitySwitch(dovePrefab + 2);

                ObscuredPrefs.SetInt("GPGSMUTANT", ObscuredPrefs.GetInt("GPGSMUTANT", 0) + 1);
                ObscuredPrefs.SetBool("MUTANTOPEN" + (dovePrefab + 2), true);
                ObscuredPrefs.Save();
                PF.MD.DogamSet(dovePrefab + 2);
            }
        }

        //파티클이 나오는 연출과 함께 새로운 비둘기가 출현합니다.
        newDove = Instantiate(PF.dovePrefab[dovePrefab + 1], newPos, Quaternion.identity) as GameObject;
        // The particle is destroyed after 2 seconds. The new dove is added to doveList and to the
        // counts, which RemoveDove later reverses.
        smokeDie = Instantiate(paticle, newPos, Quaternion.identity) as GameObject;
        Destroy(smokeDie.gameObject, 2.0f);

        //새로운 비둘기 다시 보유량 체크
        PF.SecondCoin(true, dovePrefab + 1);
        PF.doveCount++;
        PF.DoveCountText();
        PF.doveList.Add(newDove);
        PF.CountPlus("DOVE" + (dovePrefab + 2), 1);

        //처음 얻은 비둘기라면 도감에 등록합니다.
        bool isDove = ObscuredPrefs.GetBool("BOOL" + newDove.tag, false);
        // The BOOL + tag flag is set once per tag, so the collection entry, trophy and buy panel
        // are triggered only the first time a tier is obtained.
        if (isDove == false)
        {
            isDove = true;
            ObscuredPrefs.SetBool("BOOL" + newDove.tag, isDove);
            ObscuredPrefs.Save();
            PF.DogamSet(newDove.tag);
            PF.TP.Tro_NewDove();
            PF.DB.DoveBuyPanel(dovePrefab + 2);
        }

        if (newDove.tag == "DOVE60")
        {
            //최상위 비둘기가 합쳐졌다면 메소드 실행
            PF.GI.LastDoveCount();
        }
    }

    //비둘기가 없어질때 호출되는 메소드 입니다.
    public void RemoveDove(GameObject delDove)
    {
        // Reverses what NewDove and DoveChange add: the list entry, the coin, doveCount and the
        // saved count under the dove's tag.
        PF.doveList.Remove(delDove.gameObject);
        delDove.GetComponent<DoveEat>().DeleteCoin();
        Destroy(delDove.gameObject);
        PF.doveCount--;
        PF.CountSub(delDove.gameObject.tag, 1);
    }

    //비둘기 합치기의 critical을 체크하는 함수 입니다. 파라미터로 비둘기 번호와 합쳐지는 위치를 받고, 발동 여부를 반환합니다.
    public bool FireDove(int dovePrefab, Vector2 newPos)
    {
        // The flag checked is BOOLDOVE + (dovePrefab + 3), and the dove spawned by
        // NewDove(dovePrefab + 1) is counted under DOVE + (dovePrefab + 3). The roll passes when a
        // value from 1 to 100 is below seedPrecent: the default 10 passes on 1 to 9, and with
        // hamsterPercent 5 the limit becomes 15.
        bool isUnlock = ObscuredPrefs.GetBool("BOOLDOVE" + (dovePrefab + 3), false);
        //씨앗 확률
        int seedPrecent = ObscuredPrefs.GetInt("FIREDOVEPRECENT", 10);

        if (isUnlock)
        {
            int random = Random.Range(1, 101);

            // Bonus chance: ability 28 with beaverHamster adds hamsterPercent + 5; in every other
            // case it adds hamsterPercent.
            if (PF.isAbility[28] && PF.beaverHamster)
            {
                seedPrecent = seedPrecent + (int)PF.hamsterPercent + 5;
            }
            else
            {
                seedPrecent = seedPrecent + (int)PF.hamsterPercent;
            }

            if (random < seedPrecent)
            {
                //20% 확률로 한단계 더 진화한 비둘기가 나옴
                if (PF.isAbility[56] && Random.Range(0, 101) < 20)
                {
                    // The two-step result checks the next flag, which matches NewDove(dovePrefab +
                    // 2). If that tier is still locked, the one-step critical is used.
                    bool isUnlock2 = ObscuredPrefs.GetBool("BOOLDOVE" + (dovePrefab + 4), false);
                    if (isUnlock2)
                    {
                        NewDove(dovePrefab + 2, fire, newPos);
                    }
                    else
                    {
                        NewDove(dovePrefab + 1, fire, newPos);
                    }
                }
                else
                {
                    NewDove(dovePrefab + 1, fire, newPos);
                }
                
                magicAni.SetTrigger("isMagic");

                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            //해금 아직 안됨
            return false;
        }
    }

    /// <summary>
    /// Unlike FireDove, this always spawns a dove. On success it spawns the next tier with the
    /// given particle; otherwise it calls NewDove(dovePrefab, smoke). It uses only the base
    /// seedPrecent, with no hamster bonus and no ability 56.
    /// </summary>
    public void FireDove2(int dovePrefab, GameObject paticle, Vector2 newPos)
    {
        bool isUnlock = ObscuredPrefs.GetBool("BOOLDOVE" + (dovePrefab + 3), false);
        //씨앗 확률
        int seedPrecent = ObscuredPrefs.GetInt("FIREDOVEPRECENT", 10);

        if (isUnlock)
        {
            int random = Random.Range(1, 101);
            if (random < seedPrecent)
            {
                NewDove(dovePrefab + 1, paticle, newPos);
                magicAni.SetTrigger("isMagic");
            }
            else
            {
                NewDove(dovePrefab, smoke, newPos);
            }
        }
        else
        {
            //해금 아직 안됨
            NewDove(dovePrefab, smoke, newPos);
        }
    }

}
