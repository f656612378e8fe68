#if UNITY_ANDROID

using UnityEngine;

namespace GoogleMobileAds.Android {

  public class MobileAdsClient : GoogleMobileAds.Common.IMobileAdsClient {

    // Private instance constructor.
    private MobileAdsClient() { }

    // Property for singleton instance of the client.
    public static MobileAdsClient Instance {
      get {
        return instance;
      }
    }

    public void Initialize(string appId) {
      AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

      AndroidJavaClass mobileAdsClass = new AndroidJavaClass("com.google.android.gms.ads.MobileAds");
      mobileAdsClass.CallStatic("initialize", obj_Activity, appId);
    }

    // MobileAdsClient singleton.
    private static MobileAdsClient instance = new MobileAdsClient();
  }
}

#endif // UNITY_ANDROID
