/*
 * Downloads the weapon catalog as a JSON list into a static list, then fills weapon view models
 * from it by ItemId. LoadModels should finish before FillViewModel runs, since a weapon missing
 * from the catalog gets placeholder stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LitJson;

using Assets.Scripts.Base.Network;

public static class WeaponNetworkController
{
    public static List<WeaponNetworkModel> WeaponNetworkModels = new List<WeaponNetworkModel>();

    /// <summary>
    /// An empty downloaded list counts as not loaded.
    /// </summary>
    public static bool IsInitialized { get { return WeaponNetworkModels.Count > 0; } }

    /// <summary>
    /// A reply that parses to a list replaces the whole catalog and runs onComplete. A reply that
    /// parses to null keeps the old list and calls nothing. A transport failure reports the fixed
    /// code "FailedLoadWeapons" and drops the original error.
    /// </summary>
    public static void LoadModels(Action onComplete = null, Action<string> onError = null)
    {
        string url = PathGenerator.Path("/Files/Weapons.json", new Dictionary<string, string>
        {
            
        });

        NetworkRequestHelper.Get(url, answer =>
        {
            var model = JsonMapper.ToObject<List<WeaponNetworkModel>>(answer);
            if (model != null)
            {
                WeaponNetworkModels = model;
                if (onComplete != null)
                    onComplete();
            }
        },
        error =>
        {
            if (onError != null)
                onError("FailedLoadWeapons");
        });
    }

    public static void FillViewModel(WeaponViewModel weaponviewmodel)
    {
        // Linear search that takes the first entry with a matching ItemId; later duplicates are
        // ignored.
        var model = WeaponNetworkModels.FirstOrDefault(w => w.ItemId == weaponviewmodel.ItemId);
        // A weapon absent from the catalog gets placeholders: cost 99999 in both currencies, zero
        // damage, firerate 1000, level 99, type NA and name "-".
        bool exists = model != null;

        weaponviewmodel.CreditCost = exists ? model.CreditCost : 99999;
        weaponviewmodel.StarMatterCost = exists ? model.StarmatterCost : 99999;
        weaponviewmodel.Damage = new BulletDamage
        {
            Thermal = exists ? model.ThermalDamage : 0f,
            EMP = exists ? model.EMPDamage : 0f,
            Blast = exists ? model.BlastDamage : 0f,
            Kinetic = exists ? model.KineticDamage : 0f
        };
        weaponviewmodel.Firerate = exists ? model.Firerate : 1000f;
        weaponviewmodel.LevelRequirement = exists ? model.RequiredLevel : 99;
        weaponviewmodel.Type = exists ? model.Type : WeaponType.NA;
        weaponviewmodel.Name = exists ? model.Name : "-";
    }
}

/// <summary>
/// LitJson maps catalog entries to these properties by name and needs the public parameterless
/// constructor. Sprite is loaded but FillViewModel does not read it.
/// </summary>
public class WeaponNetworkModel
{
    public WeaponNetworkModel()
    {
    }

    public int ItemId { get; set; }
    public WeaponType Type { get; set; }
    public int CreditCost { get; set; }
    public int StarmatterCost { get; set; }
    public int RequiredLevel { get; set; }
    public float Firerate { get; set; }
    public float KineticDamage { get; set; }
    public float BlastDamage { get; set; }
    public float EMPDamage { get; set; }
    public float ThermalDamage { get; set; }
    public string Name { get; set; }
    public string Sprite { get; set; }
}
