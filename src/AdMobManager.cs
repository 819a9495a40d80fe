using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// Persistent owner of the game's ads: a banner at the bottom of the screen, shown from the
/// title on, and an interstitial loaded ahead and loaded again after each showing.
/// Duplicate instances remove only this component, not their GameObject.
/// </summary>
public class AdMobManager : SingletonMonoBehaviour<AdMobManager> {

  /// <bannerId>バナー広告のユニットID</bannerId>
  public string bannerId = "ca-app-pub-0000000000000000/1111111111";

  /// <interstitialId>インタースティシャル広告のユニットID</interstitialId>
  public string interstitialId = "ca-app-pub-0000000000000000/2222222222";

  /// <banner>バナー広告</banner>
  IGoogleMobileAdsBannerClient banner;

  /// <interstitial>インタースティシャル広告</interstitial>
  IGoogleMobileAdsInterstitialClient interstitial;

  public void Awake()
  {
    if (this != Instance) {
      Destroy(this);
      return;
    }

    DontDestroyOnLoad(gameObject);

    banner = new PlainAdClient();
    banner.CreateBannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
    banner.LoadAd(new AdRequest.Builder().Build());
    banner.ShowBannerView();

    interstitial = new PlainAdClient();
    interstitial.CreateInterstitialAd(interstitialId);
    interstitial.LoadAd(new AdRequest.Builder().Build());
  }

  /// <summary>
  /// タイトルが開くたびにバナーを表示する(Awake で消える重複分は除く)
  /// </summary>
  public void OnLevelWasLoaded(int level)
  {
    if (this == Instance && Application.loadedLevelName == "Title") {
      banner.ShowBannerView();
    }
  }

  public void ShowBanner()
  {
    banner.ShowBannerView();
  }

  public void HideBanner()
  {
    banner.HideBannerView();
  }

  /// <summary>
  /// 読み込み済みのときだけ表示し、次の広告を読み込む
  /// </summary>
  public void ShowInterstitial()
  {
    if (!interstitial.IsLoaded()) {
      return;
    }

    interstitial.ShowInterstitial();
    interstitial.LoadAd(new AdRequest.Builder().Build());
  }

  /// <summary>
  /// 終了時に広告を破棄する
  /// </summary>
  public void Exit()
  {
    banner.DestroyBannerView();
    interstitial.DestroyInterstitial();
  }
}
