// Stand-in for the game's server: one player account; its public properties are the profile keys the client merges.
namespace GameServer;

public class Account
{
    public const int MaxRefillLives = 5, LifeSeconds = 1800;

    public bool Success => true;
    public string SocialId { get; set; } = Guid.NewGuid().ToString("N");
    public string PlatformId { get; set; } = "";
    public string GameId { get; set; }
    public int Coins { get; set; } = 1000;
    public int PremiumCoins { get; set; } = 50;
    public int CurrentHull { get; set; }
    public int Level { get; set; } = 1;
    public int Experience { get; set; }
    public int Lives { get; set; } = MaxRefillLives;
    public List<int> OwnedHulls { get; set; } = new();
    public List<int> OwnedWeapons { get; set; } = new();
    public int ProgressLocation { get; set; }
    public int Paywall { get; set; }
    public int StarmatterToday { get; set; }
    public int Bombs { get; set; } = 3;
    public bool CoinMagnet { get; set; }
    public bool ExtraHealth { get; set; }
    public bool GameplayTutorialCompleted { get; set; }
    public bool MenuTutorialPart1Completed { get; set; }
    public bool MenuTutorialPart2Completed { get; set; }
    public int V4VCStarmatter { get; set; }
    public int MaxV4VCStarmatter => Catalogue.MaxV4VC;

    // Seconds until the next life; decimal plus 0.0m keeps a fraction digit, so LitJson reads a double.
    public decimal TimeTillNewLife => Math.Round((decimal)(LifeSeconds - (DateTime.UtcNow - LifeStamp).TotalSeconds), 1) + 0.0m;

    // Server-only state (fields are not written to JSON).
    public DateTime LifeStamp = DateTime.UtcNow;
    public DateTime Day = DateTime.UtcNow.Date;
    public int StartedLevel = -1;

    // Lives come back one per LifeSeconds up to MaxRefillLives; the daily counters restart each day.
    public void Refresh()
    {
        var now = DateTime.UtcNow;
        while (Lives < MaxRefillLives && (now - LifeStamp).TotalSeconds >= LifeSeconds)
        {
            Lives++;
            LifeStamp = LifeStamp.AddSeconds(LifeSeconds);
        }
        if (Lives >= MaxRefillLives)
            LifeStamp = now;
        if (Day != now.Date)
        {
            Day = now.Date;
            StarmatterToday = 0;
            V4VCStarmatter = 0;
        }
    }
}
