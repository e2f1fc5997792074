// Stand-in for the Chartboost SDK: nothing is shown; ads are always ready and a shown ad finishes at once
// through the SDK's events.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public enum CBImpressionError
    {
    }

    public static class Chartboost
    {
        public static Action<CBLocation> didDismissInterstitial;
        public static Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static Action<CBLocation, int> didCompleteRewardedVideo;
        public static Func<CBLocation, bool> shouldDisplayRewardedVideo;

        public static void cacheInterstitial(CBLocation location)
        {
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return true;
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return true;
        }

        public static void showInterstitial(CBLocation location)
        {
            didDismissInterstitial?.Invoke(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            // The reward count is fixed at 10 here, whereas the real SDK passes the reward
            // configured for the rewarded video.
            if (shouldDisplayRewardedVideo == null || shouldDisplayRewardedVideo(location))
                didCompleteRewardedVideo?.Invoke(location, 10);
        }
    }
}
