using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsHandler : MonoBehaviour {
  // ads for banner ad
  private BannerView bannerView; // 배너뷰 선언

  // ads for Rewarded ad
  public static RewardBasedVideoAd rewardBasedVideoAd;

  public static bool requested = false;
  public static bool loaded = false;
  public static bool rewarded = false;

  #if UNITY_IOS
  string appId = "YOUR_IOS_ADMOB_APP_ID";
  string b_adUnitId = "YOUR_IOS_BANNER_AD_UNIT_ID";
  public static string v_adUnitId = "YOUR_IOS_REWARDED_AD_UNIT_ID";
  #else
  string appId = "YOUR_ANDROID_ADMOB_APP_ID";
  string b_adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
  public static string v_adUnitId = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";
  #endif

  void Start() {

      // ads for banner
      MobileAds.Initialize(appId);
      RequestBanner();


      // ads for Rewarded ad
      // Get singleton reward based video ad reference.
      rewardBasedVideoAd = RewardBasedVideoAd.Instance;

      // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
      rewardBasedVideoAd.OnAdClosed += v_HandleOnAdClosed;
      rewardBasedVideoAd.OnAdFailedToLoad += v_HandleOnAdFailedToLoad;
      rewardBasedVideoAd.OnAdLeavingApplication += v_HandleOnAdLeavingApplication;
      rewardBasedVideoAd.OnAdLoaded += v_HandleOnAdLoaded;
      rewardBasedVideoAd.OnAdOpening += v_HandleOnAdOpening;
      rewardBasedVideoAd.OnAdRewarded += v_HandleOnAdRewarded;
      rewardBasedVideoAd.OnAdStarted += v_HandleOnAdStarted;

      AdRequest request = new AdRequest.Builder()
                  .AddTestDevice("SIMULATOR") // 시뮬레이터 사용할 때 에러 없애기
                  .AddTestDevice("YOUR_TEST_DEVICE_ID")
                  .Build();
      rewardBasedVideoAd.LoadAd(request, v_adUnitId);

  }

  void RequestBanner() {
      // 배너뷰 생성
      bannerView = new BannerView(b_adUnitId, AdSize.Banner, AdPosition.Top);




      // 배너뷰 로드
      // 배너뷰에 표시할 광고 요청 생성
      AdRequest request = new AdRequest.Builder().Build();

      // 준비된 요청으로 배너뷰 로드
      bannerView.LoadAd(request);




      //      이벤트 핸들러 추가/구현
      bannerView.OnAdLoaded += b_HandleOnAdLoaded;
      bannerView.OnAdFailedToLoad += b_HandleOnAdFailedToLoad;
      bannerView.OnAdOpening += b_HandleOnAdOpened;
      bannerView.OnAdClosed += b_HandleOnAdClosed;
      bannerView.OnAdLeavingApplication += b_HandleOnAdLeftApplication;

  }

  // banner의 HandleEvent
  public void b_HandleOnAdLoaded(object sender, System.EventArgs args) {
  }


  public void b_HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
  }

  public void b_HandleOnAdOpened(object sender, EventArgs args) {

  }

  public void b_HandleOnAdClosed(object sender, EventArgs args) {
  }

  public void b_HandleOnAdLeftApplication(object sender, EventArgs args) {
  }

  // end of banner ad

  // "Video" button functions
  public static void Reward_LoadAd() {
      if (loaded) {
          loaded = false;
          rewardBasedVideoAd.Show();
      } else {
          requested = true;

      }
  }

  // Reward ad의 HandleEvent
  public void v_HandleOnAdLoaded(object sender, EventArgs args) {
      if (requested) {
          requested = false;
          rewardBasedVideoAd.Show();
      } else {
          loaded = true;
      }
  }


  public void v_HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
      AdRequest request = new AdRequest.Builder().Build();
      rewardBasedVideoAd.LoadAd(request, v_adUnitId);
  }

  public void v_HandleOnAdOpening(object sender, EventArgs args) {

  }

  public void v_HandleOnAdStarted(object sender, EventArgs args) {

  }


  public void v_HandleOnAdClosed(object sender, EventArgs args) {
      AdRequest request = new AdRequest.Builder().Build();
      rewardBasedVideoAd.LoadAd(request, v_adUnitId);

      if (rewarded) {
        IAPHandler.recover_AP(false);
        rewarded = false;
        Main.trigger1 = true;
        if (Application.systemLanguage == SystemLanguage.Korean) {
          Main.message = "휴지가 충전되었습니다.\n감사합니다!";
        }else {
          Main.message = "Papers are charged.\nThank you!";
        }
      }else {
        Main.trigger1 = true;
        if (Application.systemLanguage == SystemLanguage.Korean) {
          Main.message = "영상을 끝까지 시청해 주세요.";
        }else {
          Main.message = "Please watch ad completely.";
        }
      }

  }

  // 광고를 보았을 때 HandleRewarded를 실행
  public void v_HandleOnAdRewarded(object sender, Reward args) {
    rewarded = true;
  }

  public void v_HandleOnAdLeavingApplication(object sender, EventArgs args) {
  }
  // end of Reward ad

}
