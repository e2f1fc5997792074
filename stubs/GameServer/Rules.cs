// Stand-in for the game's server: the rules of every Api/User and Api/Game endpoint, over accounts kept in memory.
namespace GameServer;

// A refused request: Message is the error code the client handles; Model goes with "AnotherSave".
public class ApiError : Exception
{
    public object Model;

    public ApiError(string code) : base(code)
    {
    }
}

public class Rules
{
    readonly Catalogue _cat = new();
    readonly List<Account> _accounts = new();
    // A file the accounts are kept in between runs, when the GAME_SERVER_ACCOUNTS setting names one.
    readonly string _file = Environment.GetEnvironmentVariable("GAME_SERVER_ACCOUNTS");
    static readonly System.Text.Json.JsonSerializerOptions Stored = new() { IncludeFields = true };

    public Rules()
    {
        if (File.Exists(_file))
            _accounts = System.Text.Json.JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(_file), Stored);
    }

    static void Check(bool ok, string code)
    {
        if (!ok)
            throw new ApiError(code);
    }

    // Answers "User/<name>" or "Game/<name>"; p reads a parameter. The reply is an account (the whole
    // profile), an error object, or null for an unknown endpoint.
    public object Handle(string action, Func<string, string> p)
    {
        lock (_accounts)
        {
            try
            {
                var reply = Run(action, p);
                if (_file != null)
                    File.WriteAllText(_file, System.Text.Json.JsonSerializer.Serialize(_accounts, Stored));
                return reply;
            }
            catch (ApiError e) when (action == "User/AssociatePlatformId")
            {
                return new { Success = false, Error = e.Message, e.Model };
            }
            catch (ApiError e)
            {
                return new { Success = false, Error = e.Message };
            }
        }
    }

    object Run(string action, Func<string, string> p)
    {
        Check(p("api") == "2", "WrongAPILevel");
        if (action == "User/InitUser")
            return InitUser(p("clientId"), p("source"));
        var a = _accounts.Find(x => x.SocialId == p("socialId"));
        Check(a != null, "UserNotFound");
        Check(action == "Game/BuyPremiumCurrency" || a.GameId == p("gameId"), "WrongGameID");
        a.Refresh();
        switch (action)
        {
            case "User/BuyItem":
                BuyItem(a, int.Parse(p("itemId")), bool.Parse(p("premium")));
                break;
            case "User/UpdateHull":
                Check(a.OwnedHulls.Contains(int.Parse(p("hullId"))), "UserHaventHull");
                foreach (var id in p("hull").Trim('[', ']').Split(',', StringSplitOptions.RemoveEmptyEntries))
                    Check(a.OwnedWeapons.Contains(int.Parse(id)), "UserHaventItem");
                a.CurrentHull = int.Parse(p("hullId"));
                break;
            case "User/AssociatePlatformId":
                var linked = _accounts.Find(x => x.PlatformId == p("platformId"));
                if (linked != null && linked != a)
                    throw new ApiError("AnotherSave") { Model = new { Success = true, linked.Level, linked.ProgressLocation, linked.Coins, linked.PremiumCoins, linked.CurrentHull } };
                a.PlatformId = p("platformId");
                break;
            case "User/ChooseSavegame":
                // save 1 keeps the platform's account; save 0 moves the platform id onto this one.
                var other = _accounts.Find(x => x.PlatformId == p("platformId"));
                Check(other != null && other != a, "SameSave");
                if (p("save") == "1")
                    return other;
                other.PlatformId = "";
                a.PlatformId = p("platformId");
                break;
            case "Game/StartCheckpoint":
                StartCheckpoint(a, int.Parse(p("level")));
                break;
            case "Game/SetTutorialState":
                Check(p("state") is "1" or "2" or "3", "ItemNotFound");
                if (p("state") == "1") a.GameplayTutorialCompleted = true;
                if (p("state") == "2") a.MenuTutorialPart1Completed = true;
                if (p("state") == "3") a.MenuTutorialPart2Completed = true;
                break;
            case "Game/CompleteGame":
                CompleteGame(a, p("result") == "1", int.Parse(p("money")), int.Parse(p("experience")));
                break;
            case "Game/BuyGameplayItem":
                Pay(a, Good(p("itemId"), 0).Price);
                break;
            case "Game/BuyLives":
                Check(a.Lives < 99, "MaxLives");
                var lives = Good(p("itemId"), 4);
                Pay(a, lives.Price);
                a.Lives += lives.Amount;
                break;
            case "Game/BuyCoins":
                var coins = Good(p("itemId"), 2);
                Pay(a, coins.Price);
                a.Coins += coins.Amount;
                break;
            case "Game/BuyPremiumBombs":
                Check(a.Bombs < 99, "MaxBombs");
                var bombs = Good(p("itemId"), 3);
                Pay(a, bombs.Price);
                a.Bombs += bombs.Amount;
                break;
            case "Game/BuyCoinMagnet":
                Check(!a.CoinMagnet, "CoinMagnetAlreadyOwned");
                Pay(a, Catalogue.CoinMagnetPrice);
                a.CoinMagnet = true;
                break;
            case "Game/BuyExtraHealth":
                Check(!a.ExtraHealth, "ExtraHealthAlreadyOwned");
                Pay(a, Catalogue.ExtraHealthPrice);
                a.ExtraHealth = true;
                break;
            case "Game/UsePremiumBomb":
                Check(a.Bombs >= 1, "InsufficientBombs");
                a.Bombs--;
                break;
            case "Game/UnlockPaywall":
                // The next paywalled level above the one unlocked last.
                int next = _cat.Levels.FindIndex(a.Paywall + 1, l => l.Paywall);
                Check(next >= 0, "AllPaywallsUnlocked");
                Check(next <= a.ProgressLocation, "PreviousNotCompleted");
                Pay(a, _cat.Levels[next].Price);
                a.Paywall = next;
                break;
            case "Game/AddV4VC":
                Check(a.V4VCStarmatter < Catalogue.MaxV4VC, "AlreadyMax");
                a.V4VCStarmatter += Catalogue.V4VCReward;
                a.PremiumCoins += Catalogue.V4VCReward;
                break;
            case "Game/BuyPremiumCurrency":
                // The store receipt (data, signature) is trusted.
                Check(_cat.Packs.TryGetValue(p("iapCode") ?? "", out int pack), "ItemNotFound");
                a.PremiumCoins += pack;
                break;
            default:
                return null;
        }
        return a;
    }

    // An empty clientId makes a new account; a platform id (source 1) finds or makes the account linked to it.
    // Every log-in starts a new game session id.
    Account InitUser(string clientId, string source)
    {
        var a = _accounts.Find(x => source == "1" ? x.PlatformId == clientId : x.SocialId == clientId);
        if (a == null)
        {
            Check(source == "1" || string.IsNullOrEmpty(clientId), "UserNotFound");
            a = new Account { CurrentHull = _cat.Hulls[0].ItemId, PlatformId = source == "1" ? clientId : "" };
            a.OwnedHulls.Add(a.CurrentHull);
            a.OwnedWeapons.Add(_cat.Weapons.First(w => w.Type == Catalogue.Front).ItemId);
            a.OwnedWeapons.Add(_cat.Weapons.First(w => w.Type == Catalogue.Rear).ItemId);
            _accounts.Add(a);
        }
        a.GameId = Guid.NewGuid().ToString("N");
        a.Refresh();
        return a;
    }

    void BuyItem(Account a, int itemId, bool premium)
    {
        var item = _cat.Hulls.Concat(_cat.Weapons).FirstOrDefault(i => i.ItemId == itemId);
        Check(item != null, "ItemNotFound");
        var owned = _cat.Hulls.Contains(item) ? a.OwnedHulls : a.OwnedWeapons;
        Check(!owned.Contains(itemId), "AlreadyOwned");
        Check(a.Level >= item.RequiredLevel, "MinimumLevel");
        if (premium)
            Pay(a, item.StarmatterCost);
        else
        {
            Check(a.Coins >= item.CreditCost, "InsufficientMoney");
            a.Coins -= item.CreditCost;
        }
        owned.Add(itemId);
    }

    // Levels up to ProgressLocation can be played, a paywalled one once unlocked; the tutorial (-1) costs no life.
    void StartCheckpoint(Account a, int level)
    {
        Check(level >= -1 && level <= a.ProgressLocation && (level < 0 || !_cat.Levels[level].Paywall || level <= a.Paywall), "PreviousNotCompleted");
        if (level >= 0)
        {
            Check(a.Lives >= 1, "InsufficientLives");
            a.Lives--;
        }
        a.StartedLevel = level;
    }

    // Credits and experience count on a loss too; a win adds the capped star-matter bonus (as the client's
    // Shop.ShowWinWindow predicts it, from the progress before this win) and opens the next level.
    void CompleteGame(Account a, bool win, int money, int experience)
    {
        int level = a.StartedLevel;
        if (win)
        {
            int tier = Math.Min(a.Paywall, a.ProgressLocation);
            var (limit, max) = tier < 3 ? (10, 50) : tier < 7 ? (15, 75) : tier < 10 ? (25, 125) : (40, 200);
            if (a.StarmatterToday < max && level >= a.ProgressLocation - 1)
            {
                int earned = Math.Min(max - a.StarmatterToday, limit);
                a.StarmatterToday += earned;
                a.PremiumCoins += earned;
            }
            if (level == a.ProgressLocation && level + 1 < _cat.Levels.Count)
                a.ProgressLocation++;
        }
        a.Coins += money;
        a.Experience += experience;
        // The client's XP bar (XP.ExpFormula): level L lasts until the sum over i <= L of i*i*k(i).
        while (a.Experience >= Enumerable.Range(1, a.Level).Sum(i => i * i * (i < 5 ? 50 : i < 15 ? 100 : i < 21 ? 1000 : 10000)))
            a.Level++;
    }

    (int Amount, int Price) Good(string itemId, int group)
    {
        int id = int.Parse(itemId);
        Check(id / 1000000 == group && _cat.Goods.ContainsKey(id), "ItemNotFound");
        return _cat.Goods[id];
    }

    static void Pay(Account a, int starmatter)
    {
        Check(a.PremiumCoins >= starmatter, "InsufficientMoney");
        a.PremiumCoins -= starmatter;
    }
}
