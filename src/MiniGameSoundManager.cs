using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// One-shot effects of the Paradise scene, on the main camera. Same clips and mute rule as
/// SoundManager, but it reads ISSFX itself, so it needs no PlayerPrefs object in the scene.
/// </summary>
public class MiniGameSoundManager : MonoBehaviour
{
    public AudioClip btn;
    public AudioClip buyBtn;
    public AudioClip dia;
    public AudioClip smoke;
    public AudioSource SFXAS;

    void Awake()
    {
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
