// Stand-in for the AdColony plug-in: nothing is shown; videos are always available and a shown video
// finishes at once through the plug-in's events.
using System;

public enum ADCVideoZoneType
{
    Interstitial,
    V4VC
}

public static class AdColony
{
    public static event Action<bool> OnVideoFinished;
    public static event Action<bool, string, int> OnV4VCResult;

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return true;
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        return true;
    }

    public static bool ShowVideoAd(string zoneId)
    {
        OnVideoFinished?.Invoke(true);
        return true;
    }

    public static bool ShowV4VC(bool popupResult, string zoneId)
    {
        OnV4VCResult?.Invoke(true, zoneId, 10);
        return true;
    }
}
