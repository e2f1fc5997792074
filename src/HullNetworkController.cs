/*
 * Downloads the hull catalogue as JSON and keeps it in a static list that the rest of the game
 * reads.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Base.Network;

public static class HullNetworkController
{
    /// <summary>
    /// Starts empty rather than null, so IsInitialized can count it safely before any load.
    /// </summary>
    public static List<HullNetworkModel> HullNetworkModels = new List<HullNetworkModel>();

    public static bool IsInitialized
    {
        // True once a load has stored at least one hull. An empty list from the server leaves this
        // false.
        get { return HullNetworkModels.Count > 0; }
    }

    public static void LoadModels(Action onComplete = null, Action<string> onError = null)
    {
        string url = PathGenerator.Path("/Files/Hulls.json", new Dictionary<string, string>());
        // The relative path starts with '/', so it joins a base address that ends with '/' as
        // given.
        NetworkRequestHelper.Get(url, answer =>
        {
            var hullNetworkModels = LitJson.JsonMapper.ToObject<List<HullNetworkModel>>(answer);
            // The list is replaced only when parsing returns a value. If it returns null, the old
            // list stays and neither callback runs.
            if (hullNetworkModels != null)
            {
                HullNetworkModels = hullNetworkModels;
                if (onComplete != null) onComplete();
            }
        }, error =>
        {
            // Every transport or server failure is reported with the same code, "FailedLoadHulls".
            if (onError != null) onError("FailedLoadHulls");
        });
    }
}

/// <summary>
/// LitJson fills these properties from the JSON members of the same names.
/// </summary>
public class HullNetworkModel
{
    public int ItemId { get; set; }
    public int MaxHealth { get; set; }
    public float Speed { get; set; }

    public int CreditCost { get; set; }
    public int StarmatterCost { get; set; }

    public int RequiredLevel { get; set; }

    public int FrontWeaponSlots { get; set; }
    public int RearWeaponSlots { get; set; }

    public string Name { get; set; }
    public string Sprite { get; set; }

    public string BombPrefab { get; set; }
    public float FreeBombCd { get; set; }
}
public class ItemNetworkModel
{
    public int Price { get; set; }
    public int PremiumPrice { get; set; }
}
