using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// One-shot effects of the Paradise scene, played on the AudioSource of the main camera it sits
/// on. Same mute rule as SoundManager (saved ISSFX), but it needs no PlayerPrefs object.
/// </summary>
public class MiniGameSoundManager : MonoBehaviour
{
    public AudioClip btn;
    public AudioClip buyBtn;
    public AudioClip dia;
    public AudioClip smoke;
    AudioSource SFXAS;

    void Awake()
    {
        SFXAS = GetComponent<AudioSource>();
        // 효과음 OFF 저장값이면 음소거
        SFXAS.mute = !ObscuredPrefs.GetBool("ISSFX", true);
    }

    public void BTN() //버튼
    {
        SFXAS.PlayOneShot(btn);
    }
    public void BuyBTN() //구매 버튼
    {
        SFXAS.PlayOneShot(buyBtn);
    }
    public void Dia() //다이아 획득
    {
        SFXAS.PlayOneShot(dia);
    }
    public void Smoke() //스모크
    {
        SFXAS.PlayOneShot(smoke);
    }
}
