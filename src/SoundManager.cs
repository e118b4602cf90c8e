/*
 * Owns two audio sources: AS plays background music and SFXAS plays one-shot effects, with on/off
 * state kept in the ISBGM and ISSFX prefs, both defaulting to on. Start picks the music clip
 * indexed by BGMSELECT, plays it, then applies the saved settings, pausing music or muting effects
 * if they were turned off. Each toggle button reads its stored flag, flips it, acts on its source
 * and saves. Beaver swaps the music to a special track and back, but only while music is enabled,
 * and uses Prefs' ability flags to choose between two beaver tracks.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip[] BG;
    public AudioClip beaver;
    public AudioClip beaverText;
    public AudioClip smoke;
    public AudioClip cupid;
    public AudioClip cushion;
    public AudioClip dia;
    public AudioClip mimicOpen;
    public AudioClip mimicWave;
    public AudioClip egg;
    public AudioClip btn;
    public AudioClip buyBtn;
    public AudioClip beaverNEWBGM;

    bool isBGM;
    bool isSfx;
    public AudioSource SFXAS;
    public AudioSource AS;
    Prefs PF;

    private void Awake()
    {
        PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs>();
    }

    void Start()
    {
        // Replaces any inspector value of AS with this object's own AudioSource; SFXAS must be
        // assigned separately.
        AS = GetComponent<AudioSource>();

        // BGMSELECT must be a valid index into BG; it defaults to 0.
        AS.clip = BG[ObscuredPrefs.GetInt("BGMSELECT", 0)];
        // Playing before StartSetting means a disabled-music setting pauses an already started
        // clip, which BGMBtn can later UnPause.
        AS.Play();
        StartSetting();
    }

    void StartSetting()
    {
        isBGM = ObscuredPrefs.GetBool("ISBGM", true);
        if (isBGM == false)
        {
            ObscuredPrefs.SetBool("ISBGM", isBGM);
            AS.Pause();
        }

        isSfx = ObscuredPrefs.GetBool("ISSFX", true);
        if (isSfx == false)
        {
            SFXAS.mute = true;
            ObscuredPrefs.SetBool("ISSFX", isSfx);
        }
    }
    /// <summary>
    /// Pause and UnPause, rather than Stop and Play, keep the track position, so music resumes
    /// where it left off.
    /// </summary>
    public void BGMBtn()
    {
        isBGM = ObscuredPrefs.GetBool("ISBGM", true);
        if (isBGM == true)
        {
            isBGM = false;
            ObscuredPrefs.SetBool("ISBGM", isBGM);
            AS.Pause();
        }
        else if (isBGM == false)
        {
            isBGM = true;
            ObscuredPrefs.SetBool("ISBGM", isBGM);
            AS.UnPause();
        }
        ObscuredPrefs.Save();
    }

    public void SFXBtn()
    {
        isSfx = ObscuredPrefs.GetBool("ISSFX", true);
        if (isSfx == true)
        {
            isSfx = false;
            SFXAS.mute = true;
            ObscuredPrefs.SetBool("ISSFX", isSfx);
        }
        else if (isSfx == false)
        {
            isSfx = true;
            SFXAS.mute = false;
            ObscuredPrefs.SetBool("ISSFX", isSfx);
        }
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// While music is off the call is ignored and AS keeps whatever clip it already has.
    /// </summary>
    public void Beaver(bool isBeaver)
    {
        isBGM = ObscuredPrefs.GetBool("ISBGM", true);
        if (isBGM == true)
        {
            if (isBeaver == true)
            {
                // Ability slot 19 selects the alternate beaver track, so isAbility must have at
                // least 20 entries.
                if (PF.isAbility[19] == true) AS.clip = beaverNEWBGM;
                else AS.clip = beaver;
                AS.Play();

            }
            else if (isBeaver == false)
            {
                AS.clip = BG[ObscuredPrefs.GetInt("BGMSELECT", 0)];
                AS.Play();
            }
        }
    }
    /// <summary>
    /// Every effect plays as a one-shot on SFXAS, so SFXBtn's mute silences them all together
    /// without touching the music.
    /// </summary>
    public void BeaverText() //비버 방해
    {
        SFXAS.PlayOneShot(beaverText);

    }

    public void Smoke() //스모크
    {
        SFXAS.PlayOneShot(smoke);
    }
    public void Cupid() //큐피드
    {
        SFXAS.PlayOneShot(cupid);
    }

    public void Cushion() //쿠션
    {
        SFXAS.PlayOneShot(cushion);
    }

    public void Dia() //다이아 획득
    {
        SFXAS.PlayOneShot(dia);
    }

    public void MimicOpen() //미믹 전용카드 오픈 
    {
        SFXAS.PlayOneShot(mimicOpen);

    }

    public void MimicWave() // 미믹 날아가는 소리
    {
        SFXAS.PlayOneShot(mimicWave);
    }

    public void EGG() // 달걀 던짐
    {
        SFXAS.PlayOneShot(egg);
    }
    public void BTN() {
        SFXAS.PlayOneShot(btn);
    }
    public void BuyBTN()
    {
        SFXAS.PlayOneShot(buyBtn);
    }
}
