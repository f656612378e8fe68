// Stand-in for the Unity Ads service's result type (an ad service is not rebuilt). See README.md.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}
