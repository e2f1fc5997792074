// Stand-in for the Vungle plug-in: nothing is shown and ads are always available. The close event the
// game listens to exists only in Android builds, so a played ad reports nothing here.
public static class Vungle
{
    public static bool isAdvertAvailable()
    {
        return true;
    }
}

public static class VungleAndroid
{
    public static void init(string appId)
    {
    }

    public static bool isVideoAvailable()
    {
        return true;
    }

    public static void playAd(bool incentivized, string user)
    {
    }
}
