// Stand-in for the game's server: the catalogue read from Files/ (hulls, weapons, levels) and the goodies price list.
using System.Text.Json;

namespace GameServer;

public record Item(int ItemId, int CreditCost, int StarmatterCost, int RequiredLevel, int Type);

public record Level(string Name, bool Paywall, int Price);

public class Catalogue
{
    // Weapons.json "Type": the client's enum WeaponType.
    public const int Front = 1, Rear = 2;

    public static readonly string FilesDir = Path.Combine(AppContext.BaseDirectory, "Files");

    public List<Item> Hulls = Read<List<Item>>("Hulls.json");
    public List<Item> Weapons = Read<List<Item>>("Weapons.json");
    public List<Level> Levels = Read<List<Level>>("Levels.json");

    // Goodies: item id -> (amount, price in star matter). Group = id / 1000000: 0 revive, 2 credits, 3 bombs, 4 lives.
    public Dictionary<int, (int Amount, int Price)> Goods = new()
    {
        [1] = (1, 10),
        [2000001] = (1000, 10), [2000002] = (5000, 40),
        [3000001] = (1, 5), [3000002] = (5, 20), [3000003] = (10, 35),
        [4000001] = (1, 5), [4000002] = (3, 12), [4000003] = (5, 18), [4000004] = (10, 30),
    };
    public const int CoinMagnetPrice = 50, ExtraHealthPrice = 50, V4VCReward = 5, MaxV4VC = 25;

    // Star matter bought with real money, by the store's code.
    public Dictionary<string, int> Packs = new()
    {
        ["scroller.starmatter1"] = 500, ["scroller.starmatter2"] = 1650,
        ["scroller.starmatter3"] = 4600, ["scroller.starmatter4"] = 25000,
    };

    static T Read<T>(string file) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(FilesDir, file)));
}
