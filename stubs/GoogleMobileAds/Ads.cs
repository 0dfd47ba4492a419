// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), an ad service that can't be had
// here. Every request is filled; a banner prints where it shows, and a rewarded video plays to its
// end when shown.
using System;

namespace GoogleMobileAds.Api {

    public class AdSize {

        public static AdSize Banner = new AdSize();
    }

    public class AdRequest {

        public class Builder {

            /// <summary>
            /// The device id is ignored here; the plug-in marks requests from that device as test
            /// requests.
            /// </summary>
            public Builder AddTestDevice(string deviceId) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs {
    }

    public class Reward : EventArgs {

        public string Type;
        public double Amount;
    }

    public class CustomNativeEventArgs : EventArgs {
    }

    public static class MobileAds {

        public static void Initialize(string appId) {
        }
    }

    public class BannerView {

        AdPosition position;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }

        public void LoadAd(AdRequest request) {

            Console.WriteLine("ad: banner shows at " + position);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd {

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId) {

            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        // Plays a loaded video to its end; it needs a new LoadAd after that.
        public void Show() {

            if (!loaded) { return; }
            loaded = false;
            Console.WriteLine("ad: rewarded video played");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // Type and amount are fixed here; the plug-in passes those set for the ad unit.
            OnAdRewarded?.Invoke(this, new Reward { Type = "paper", Amount = 3 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
