/// <summary>
/// Static holder for shared player and level data, plus the daily starmatter cap.
/// </summary>
public static class PlayerInfoBuffer
{
    public const int Api = 2;
    public static HullViewModel Hull;
    public static int Level;
    public static LevelData LevelData;

    #region
    public static string FlurryApiKey="FLURRY_API_KEY";
    #endregion
    
    #region
    public static int GetMaxStarmatterToday()
    {
        int max = 0;
        // Both Paywall and ProgressLocation must reach a tier, so the lower one decides. Paywall 8
        // with ProgressLocation 5 gives 75, and both at 10 or more gives 200.
        if (UserController.NetworkModel.Paywall < 3 || UserController.NetworkModel.ProgressLocation < 3)
        {
            max = 50;
        }
        else if (UserController.NetworkModel.Paywall < 7 || UserController.NetworkModel.ProgressLocation < 7)
        {
            max = 75;
        }
        else if (UserController.NetworkModel.Paywall < 10 || UserController.NetworkModel.ProgressLocation < 10)
        {
            max = 125;
        }
        else
        {
            max = 200;
        }

        return max;
    }
    #endregion
}
