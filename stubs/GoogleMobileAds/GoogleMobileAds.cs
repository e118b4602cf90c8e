// Stand-in for the Google Mobile Ads (AdMob) plugin, namespace GoogleMobileAds.Api, as
// src/AdMob.cs calls it. Nothing is fetched and nothing is drawn: a banner and an
// interstitial are loaded and shown at once, and each showing goes to Debug.Log. An
// interstitial shows once per load and closes at once, raising AdClosed (AdMob reloads it there).
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");

        private readonly string name;

        private AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    // No ad is fetched, so the test devices a request names change nothing.
    public class AdRequest
    {
        // The simulator's id, as AdMob passes it to AddTestDevice.
        public const string TestDeviceSimulator = "SIMULATOR";

        private AdRequest()
        {
        }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;
        private bool loaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            UnityEngine.Debug.Log("AdMob: banner shown (" + size + ", " + position + ", " + adUnitId + ")");
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded, shown;

        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        // An interstitial is used once: after it has been shown it loads no more.
        public void LoadAd(AdRequest request)
        {
            loaded = !shown;
        }

        // Shows the loaded ad and closes it at once. Without a load nothing happens.
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            shown = true;
            UnityEngine.Debug.Log("AdMob: interstitial shown and closed (" + adUnitId + ")");
            EventHandler<EventArgs> closed = AdClosed;
            if (closed != null)
            {
                closed(this, EventArgs.Empty);
            }
        }
    }
}
