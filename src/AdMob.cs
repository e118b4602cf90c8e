using UnityEngine;
using GoogleMobileAds.Api;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdMob : MonoBehaviour
{
    //배너 광고 이벤트 함수 변수 
    private BannerView bannerView;
    //전면 광고 이벤트 함수 변수
    private InterstitialAd interstitial;

    //인스턴스 싱글톤 변수
    private static AdMob instance = null;
    public static AdMob Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // 씬이 전환되어도 파괴될 일이 없으므로 awake에서 한번만 사용되는 펑션을 실행
        if (Instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    //광고 닫을 때 발생되는 이벤트 함수 입니다.
    public void EventADclose(object sender, System.EventArgs args)
    {
        //광고를 닫으면 다시 광고 데이터를 요청합니다.
        AdRequest.Builder builder = new AdRequest.Builder();
        // An interstitial object shows only once, so a new one is made and loaded as soon as it
        // closes.
        AdRequest request = builder.AddTestDevice(AdRequest.TestDeviceSimulator).AddTestDevice("TEST_DEVICE_ID_1")
            .AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").Build();
        interstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID");
        interstitial.AdClosed += EventADclose;
        interstitial.LoadAd(request);
    }

    //전면 광고 화면 출력 메소드 입니다.
    public void AddmobShow()
    {
        // Show is called as-is, without checking whether loading has finished.
        interstitial.Show();
    }

    void Start()
    {
        //광고 배너 단위를 받아옵니다.
        interstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID");
        interstitial.AdClosed += EventADclose;

        bannerView = new BannerView("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Top);

        //광고 등록을 위한 인스턴스 생성
        AdRequest.Builder builder = new AdRequest.Builder();
        //광고 데이터를 받아옵니다.
        AdRequest request = builder.AddTestDevice(AdRequest.TestDeviceSimulator).AddTestDevice("TEST_DEVICE_ID_1")
            .AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").Build();

        //전면 광고 데이터를 불러옵니다.
        interstitial.LoadAd(request);

        //아이템 구매 광고 삭제 체크여부를 체크합니다. 배너광고를 보여줍니다.
        if (!ObscuredPrefs.GetBool("INAPPBUYNOADS", false) && !ObscuredPrefs.GetBool("INAPPBUYMUTANTDOVE", false))
        {
            bannerView.LoadAd(request);
            bannerView.Show();
        }
    }
}
