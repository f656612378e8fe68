// Stand-in for the Google Mobile Ads plug-in's types that the scripts name (an ad service is not
// rebuilt). See README.md.
namespace GoogleMobileAds.Api
{
    public class InterstitialAd { }
}

namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }
}
