/*
 * Keeps the signed-in user in static state for the whole app. The static constructor loads or
 * creates the local JSON save. InitUser then asks the server for the user and builds NetworkModel
 * with callbacks that raise UserUpdated and OnError; it sets Initialized only when the reply
 * reports success. The other request methods check Initialized, send NetworkModel's SocialId and
 * GameId, and merge each reply through Update. Some replies also copy the server's SocialId into
 * LocalModel and rewrite the save file.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Base.Network;

using FacebookAccessToken = Facebook.Unity.AccessToken;
using FB = Facebook.Unity.FB;

using UnityEngine;
using LitJson;

public static class UserController {
    /// <summary>
    /// Both paths are fixed on first use. The file path is built by plain string joining, so
    /// SaveFolder must keep its trailing slash.
    /// </summary>
    private static readonly string SaveFolder = Application.persistentDataPath + "/save/";
    private static readonly string LocalFileName= SaveFolder + "localmodel.txt";

    /// <summary>
    /// This is set to true only after a successful InitUser reply and is never set back to false
    /// here. Every request method except InitUser refuses to run while it is false.
    /// </summary>
    public static bool Initialized = false;
    public static UserNetworkModel NetworkModel { get; private set; }
    public static UserLocalModel LocalModel { get; private set; }

    public  static event Action UserUpdated;
    public static event Action<string> OnError;

    #region DATA_STUFF

    /// <summary>
    /// Runs before any member is first used, so LocalModel is loaded from disk, or created and
    /// written, before any login or request.
    /// </summary>
    static UserController()
    {
        LoadLocalModel();
    }

    
    /// <summary>
    /// Asks the server for the user under socialId. In the callers here, social is "0" for a local
    /// login and "1" for Facebook. Each reply builds a new NetworkModel, so values from an earlier
    /// login are dropped rather than merged.
    /// </summary>
    public static void InitUser(string socialId, string social, Action<bool> onComplete = null)
    {
        string url = PathGenerator.Path("Api/User/InitUser", new Dictionary<string, string>
        {
            {"clientId", socialId },
            {"source", social },
        });
        NetworkRequestHelper.Get(url, answer =>
        {
            // The lambdas read UserUpdated and OnError when they fire, so handlers assigned later
            // still receive the calls. A reply with Success false reaches OnError through the
            // model's error callback.
            NetworkModel = new UserNetworkModel(() => { if (UserUpdated != null) UserUpdated(); }, result => { if (OnError != null) OnError(result); });
            NetworkModel.Update(answer);

            // The server's id overwrites the stored one, so a local login with no saved id is tied
            // to whatever account the server returns; a failed or unreadable reply keeps the stored id.
            if (NetworkModel.Success && LocalModel.SocialId != NetworkModel.SocialId)
            {
                LocalModel.SocialId = NetworkModel.SocialId;
                LocalModel.WriteChanges();
            }

            if (NetworkModel.Success)
                Initialized = true;

            // Called even on failure. Initialize does nothing unless Initialized was just set.
            NewLifeMonitor.Instance.Initialize();
            // onComplete receives the server's Success flag. On a transport error only OnError is
            // raised and onComplete is not called.
            if (onComplete != null)
                onComplete.Invoke(NetworkModel.Success);
        },
        error =>
        {
            if (OnError != null)
                OnError(error.Error);
        });        
    }


    public static void BuyItem(IItem item, bool premium, Action onSuccess = null, Action<string> onError = null)
    {
        BuyItem(item.ItemId, premium, onSuccess, onError);
    }

    public static void BuyItem(int itemId, bool premium, Action onSuccess = null, Action<string> onError = null)
    {
        // Before a successful login this reports "UserControllerNotInitialized" at once and sends
        // nothing. The same guard opens the request methods below.
        if (!Initialized)
        {
            if (onError != null)
                onError("UserControllerNotInitialized");
            return;
        }

        // The invariant culture keeps digits and the "True"/"False" text the same on any device
        // locale.
        string url = PathGenerator.Path("Api/User/BuyItem", new Dictionary<string, string>
            {
                { "socialId", NetworkModel.SocialId },
                { "itemId", itemId.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "premium", premium.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "gameId", NetworkModel.GameId },
            });
        NetworkRequestHelper.Get(url, answer =>
        {
            // Update's result is not checked, so onSuccess runs for any reply that arrives. A
            // reply with Success false reaches the OnError event, not onError.
            NetworkModel.Update(answer);
            if (onSuccess != null)
                onSuccess();
        },
        error =>
        {
            if (onError != null)
                onError(error.Error);
        });
    }
    
    /// <summary>
    /// Same guard and flow as BuyItem; hullSlots goes into the request as given.
    /// </summary>
    public static void UpdateHull(int hullId, string hullSlots, Action onSuccess = null, Action<string> onError = null)
    {
        if (!Initialized)
        {
            if (onError != null)
                onError("UserControllerNotInitialized");
            return;
        }

        string url = PathGenerator.Path("Api/User/UpdateHull", new Dictionary<string, string>
            {
                { "socialId", NetworkModel.SocialId },
                { "hullId", hullId.ToString(System.Globalization.CultureInfo.InvariantCulture) },
                { "hull", hullSlots },
                { "gameId", NetworkModel.GameId },
            });
        NetworkRequestHelper.Get(url, answer =>
        {
            NetworkModel.Update(answer);
            if (onSuccess != null)
                onSuccess();
        },
        error =>
        {
            if (onError != null)
                onError(error.Error);
        });
    }

    /// <summary>
    /// Sets defaults for a new or unreadable save: an empty loadout list and music on. SocialId
    /// keeps its constructor value of null.
    /// </summary>
    private static void FillNewLocalModel()
    {
        LocalModel.EquippedWeaponsOnHulls = new List<UserLocalModel.EquippedWeaponsOnHull>();
        LocalModel.Music = true;
    }

    /// <summary>
    /// Rebuilds the whole loadout list from the player's owned hulls and writes the file, so hulls
    /// the player no longer owns drop out of the save. Each hull needs at least as many non-null
    /// equipped entries as it has slots. For example, a hull with 2 front slots and 1 rear slot
    /// saves arrays of length 2 and 1. NetworkModel must already exist.
    /// </summary>
    public static void UpdateLocalModel(PlayerViewModel player)
    {
        LocalModel.SocialId = NetworkModel.SocialId;
        LocalModel.EquippedWeaponsOnHulls = new List<UserLocalModel.EquippedWeaponsOnHull>();
        foreach(var hullViewModel in player.OwnedHulls)
        {
            var weapons = new int[hullViewModel.FrontWeaponSlots];
            for (int i = 0; i < hullViewModel.FrontWeaponSlots; i++)
                weapons[i] = hullViewModel.EquippedFrontWeapons[i].ItemId;
            var rearweapons = new int[hullViewModel.RearWeaponSlots];
            for (int i = 0; i < hullViewModel.RearWeaponSlots; i++)
                rearweapons[i] = hullViewModel.EquippedRearWeapons[i].ItemId;

            LocalModel.EquippedWeaponsOnHulls.Add(new UserLocalModel.EquippedWeaponsOnHull { Key = hullViewModel.ItemId, Value = new UserLocalModel.EquippedWeaponsClass(weapons, rearweapons) });

        }

        LocalModel.WriteChanges();
    }

    public static void CreateController(string userId, LoginPlatform platform, Action userUpdated, Action<string> onError)
    {
        // Replaces any earlier handlers before login starts, so this login's reply reaches the new
        // ones.
        UserUpdated = userUpdated;        
        OnError = onError;

        switch (platform)
        {
            case LoginPlatform.Local:
                LoginLocal();
                break;
            case LoginPlatform.Facebook:
                // Facebook ids carry a prefix; for example, user 12345 is sent as "fb_12345".
                string fbId = "fb_" + userId;
                InitUser(fbId, "1", (result) =>
                {
                    // This write also happens when the id is unchanged, in addition to InitUser's
                    // own write.
                    if (result)
                    {
                        LocalModel.SocialId = NetworkModel.SocialId;
                        LocalModel.WriteChanges();
                    }
                });
                break;
        }
    }
    public enum LoginPlatform
    {
        Local,
        Facebook
    }

    /// <summary>
    /// Sends the stored SocialId with source "0". On a fresh save that id is null, and InitUser
    /// then stores the id the server returns.
    /// </summary>
    private static void LoginLocal()
    {
        InitUser(LocalModel.SocialId, "0");
    }

    private static void LoadLocalModel()
    {
        // The model is created with its paths first, so defaults and later writes have a target
        // even if deserializing fails.
        LocalModel = new UserLocalModel(SaveFolder, LocalFileName);
        // The folder is created before any write so the first run can save.
        if (!System.IO.Directory.Exists(SaveFolder))
            System.IO.Directory.CreateDirectory(SaveFolder);

        if (!System.IO.File.Exists(LocalFileName))
        {
            FillNewLocalModel();
            System.IO.File.WriteAllText(LocalFileName, JsonMapper.ToJson(LocalModel));
            return;
        }

        string model = System.IO.File.ReadAllText(LocalFileName);

        try
        {
            // Deserializing does not restore the private paths, so SetSavePath must follow or
            // WriteChanges would have no path.
            LocalModel = JsonMapper.ToObject<UserLocalModel>(model);
            LocalModel.SetSavePath(SaveFolder, LocalFileName);
        }
        catch (JsonException)
        {
            // LocalModel is still the instance created above. It is reset to defaults and written
            // over the unreadable file, so the stored id is lost.
            FillNewLocalModel();
            System.IO.File.WriteAllText(LocalFileName, JsonMapper.ToJson(LocalModel));
            return;
        }
    }

    /// <summary>
    /// Links the current account to a platform id on the server. Any reply that arrives copies
    /// NetworkModel.SocialId into the save. The error "AnotherSave" passes the error's Model string
    /// to onAnotherSave, and any other error goes to onError.
    /// </summary>
    public static void AssociatePlatformId(LoginPlatform platform, Action<string> onError, Action<string> onAnotherSave)
    {
        if (!Initialized)
        {
            if (onError != null)
                onError("UserControllerNotInitialized");
            return;
        }

        string platformId;
        switch (platform)
        {
            // A local account has nothing to link, so this returns without any callback.
            case LoginPlatform.Local:
                return;
            case LoginPlatform.Facebook:
                if (!FB.IsInitialized)
                    if (onError != null)
                        onError("UserNotAuthorized");
                platformId = "fb_" + FacebookAccessToken.CurrentAccessToken.UserId;
                break;
            // Any enum value not handled above throws instead of sending a request.
            default:
                throw new Exception("Undefined login platform");
        }
        
        string url = PathGenerator.Path("Api/User/AssociatePlatformId", new Dictionary<string, string>
        {
            { "socialId", NetworkModel.SocialId },
            { "platformId", platformId },
            { "gameId", NetworkModel.GameId },
        });
        NetworkRequestHelper.Get(url, answer =>
        {
            NetworkModel.Update(answer);            
            LocalModel.SocialId = NetworkModel.SocialId;
            LocalModel.WriteChanges();
        },
        (ChooseSaveErrorNetworkModel error) =>
        {
            if (error.Error == "AnotherSave")
            {
                if (onAnotherSave != null)
                    onAnotherSave(error.Model);
            }
            else
                if (onError != null)
                    onError(error.Error);
        });
    }

    /// <summary>
    /// Sends save "0" when local is true and "1" otherwise. The reply is parsed into a separate
    /// model with no callbacks, so NetworkModel and the events stay untouched. Only the returned
    /// SocialId is stored, and LoginLocal sends that id next time.
    /// </summary>
    public static void ChooseSave(LoginPlatform platform, bool local, Action onComplete, Action<string> onError)
    {
        if (!Initialized)
        {
            if (onError != null)
                onError("UserControllerNotInitialized");
            return;
        }

        string platformId;
        switch (platform)
        {
            case LoginPlatform.Local:
                return;
            case LoginPlatform.Facebook:
                if (!FB.IsInitialized)
                    if (onError != null)
                        onError("UserNotAuthorized");
                platformId = "fb_" + FacebookAccessToken.CurrentAccessToken.UserId;
                break;
            default:
                throw new Exception("Undefined login platform");
        }

        string url = PathGenerator.Path("Api/User/ChooseSavegame", new Dictionary<string, string>
        {
            { "socialId", NetworkModel.SocialId },
            { "platformId", platformId },
            { "save", local ? "0" : "1" },
            { "gameId", NetworkModel.GameId },
        });
        NetworkRequestHelper.Get(url, answer =>
        {
            var model = new UserNetworkModel();
            // Update returns false for Success false or for unreadable JSON. In the second case
            // Error was never set, so onError receives null.
            if (!model.Update(answer))
            {
                if (onError != null)
                    onError(model.Error);
                return;
            }
            LocalModel.SocialId = model.SocialId;
            LocalModel.WriteChanges();

            if (onComplete != null)
                onComplete();
        },
        model =>
        {
            if (onError != null)
                onError(model.Error);
        });
    }

    /// <summary>
    /// Same guard and flow as BuyItem. onComplete runs for any reply that arrives, whatever its
    /// Success value.
    /// </summary>
    public static void UnlockPaywall(Action onComplete, Action<string> onError)
    {
        if (!Initialized)
        {
            if (onError != null)
                onError("UserControllerNotInitialized");
            return;
        }

        string url = PathGenerator.Path("Api/Game/UnlockPaywall", new Dictionary<string, string>
        {
            { "socialId", NetworkModel.SocialId},
            { "gameId", NetworkModel.GameId },
        });
        NetworkRequestHelper.Get(url, s =>
        {
            NetworkModel.Update(s);

            if (onComplete != null)
                onComplete();
        }, model =>
        {
            if (onError != null)
                onError(model.Error);
        });
    }

    public static void AddV4VC(Action onComplete, Action<string> onError)
    {
        if (!Initialized)
        {
            if (onError != null)
                onError("UserControllerNotInitialized");
            return;
        }

        string url = PathGenerator.Path("Api/Game/AddV4VC", new Dictionary<string, string>
        {
            { "socialId", NetworkModel.SocialId},
            { "gameId", NetworkModel.GameId },
        });
        // Writes the full request URL, including the user ids, to the Unity log.
        Debug.Log(url);
        NetworkRequestHelper.Get(url, s =>
        {
            NetworkModel.Update(s);
            if (onComplete != null)
                onComplete();
        }, error =>
        {
            if (onError != null)
                onError(error.Error);
        });
    }
    
    #endregion
}

[Serializable]
public class UserNetworkModel
{
    /// <summary>
    /// Both callbacks stay null when the parameterless constructor is used, so such a model parses
    /// replies without raising anything.
    /// </summary>
    private Action<string> _onError;
    private Action _userUpdated;

    private int _progressLocation;
    private string _socialId;
    private string _platformId;
    private string _gameId;
    private int _starmatterToday;
    private int _v4VcStarmatter;
    private double _timeTillNewLife;

    public UserNetworkModel() { }

    public UserNetworkModel(Action userUpdated, Action<string> onError)
    {
        _userUpdated = userUpdated;        
        _onError = onError;
    }

    public string SocialId
    {
        get { return _socialId; }
        private set { _socialId = value; }
    }
    public string PlatformId
    {
        get { return _platformId; }
        private set { _platformId = value; }
    }
    public int Coins { get; private set; }
    public int CurrentHull { get; private set; }
    
    public int ProgressLocation
    {
        get { return _progressLocation; }
        private set { _progressLocation = value; }
    }

    public int CurrentLocation { get; private set; }
    public string CurrentLocationCheckpoint { get; private set; }

    public int Experience { get; private set; }
    public string GameId
    {
        get { return _gameId; }
        private set { _gameId = value; }
    }

    /// <summary>
    /// PremiumCoins, Lives, Bombs and StarmatterToday can be set from outside. NewLifeMonitor
    /// increments Lives between replies, and the next reply that carries Lives overwrites it.
    /// </summary>
    public int PremiumCoins { get; set; }
    public int Level { get; private set; }
    public int Lives { get; set; }
    public int[] OwnedHulls { get; private set; }
    public int[] OwnedWeapons { get; private set; }
    public string Perks { get; private set; }
    /// <summary>
    /// Each assignment restarts NewLifeMonitor's wait, and reading Instance creates the monitor if
    /// none exists. The value is compared with Time.time differences, so it is in seconds.
    /// </summary>
    public double TimeTillNewLife { get { return _timeTillNewLife; } set { _timeTillNewLife = value; NewLifeMonitor.Instance.ResetTime(); } }
    public string UserScoreList { get; private set; }
    public bool Success { get; private set; }
    public string Error { get; private set; }
    public int GiftState { get; private set; }
    public int Bombs { get; set; }
    public bool CoinMagnet { get; private set; }
    public bool ExtraHealth { get; private set; }
    public bool GameplayTutorialCompleted { get; private set; }
    public bool MenuTutorialPart1Completed { get; private set; }
    public bool MenuTutorialPart2Completed { get; private set; }
    public int Paywall { get; private set; }

    public int StarmatterToday
    {
        get { return _starmatterToday; }
        set { _starmatterToday = value; }
    }

    public int V4VCStarmatter
    {
        get { return _v4VcStarmatter; }
        private set { _v4VcStarmatter = value; }
    }

    public int MaxV4VCStarmatter { get; private set; }

    /// <summary>
    /// Only JsonException is caught: unreadable JSON returns false and changes nothing. A missing
    /// Success key or a value of the wrong JSON type still throws to the caller.
    /// </summary>
    public bool Update(string json)
    {
        try
        {
            return Update(JsonMapper.ToObject(json));
        }
        catch (JsonException)
        {
            return false;
        }
    }

    /// <summary>
    /// Merges a reply: only keys present in it change. For example, {"Success":true,"Coins":50}
    /// changes Coins alone, raises userUpdated once and returns true, while {"Success":true}
    /// returns true and raises nothing.
    /// </summary>
    public bool Update(JsonData reader) 
    { 
        bool isUpdated= false;

        // A failed reply stores Success and Error, raises the error callback and returns before
        // any other field is read, so earlier data stays in place.
        Success = (bool)reader["Success"];
        if (!Success)
        {
            Error = (string)reader["Error"];
            if (_onError != null)
                _onError(Error);
            return false;
        }
        // Clears the last error so it does not linger after a successful reply.
        Error = string.Empty;

        if (reader.ContainsKey("SocialId"))
        { 
            SocialId= (string)reader["SocialId"];
            isUpdated = true;
        }
        if (reader.ContainsKey("PlatformId"))
        { 
            PlatformId = (string)reader["PlatformId"];
            isUpdated = true;
        }
        if (reader.ContainsKey("Coins"))
        { 
            Coins = (int)reader["Coins"];
            isUpdated = true;
        }
        if (reader.ContainsKey("CurrentHull"))
        { 
            CurrentHull= (int)reader["CurrentHull"];
            isUpdated = true;
        }
                
        if (reader.ContainsKey("GameId"))
        { 
            GameId = (string)reader["GameId"];
            isUpdated = true;
        }
        if (reader.ContainsKey("Level"))
        { 
            Level = (int)reader["Level"];
            isUpdated = true;
        }
        if (reader.ContainsKey("Lives"))
        { 
            Lives= (int)reader["Lives"];
            isUpdated = true;
        }
        if (reader.ContainsKey("OwnedHulls"))
        {
            // Each reply that carries an owned list replaces it whole rather than merging.
            OwnedHulls = new int[reader["OwnedHulls"].Count];
            for(int i = 0; i < reader["OwnedHulls"].Count; i++)
                OwnedHulls[i] = (int)reader["OwnedHulls"][i];
            isUpdated = true;
        }
        if (reader.ContainsKey("OwnedWeapons"))
        {
            OwnedWeapons = new int[reader["OwnedWeapons"].Count];
            for (int i = 0; i < reader["OwnedWeapons"].Count; i++)
                OwnedWeapons[i] = (int)reader["OwnedWeapons"][i];
            isUpdated = true;
        }
        if (reader.ContainsKey("TimeTillNewLife"))
        { 
            // Goes through the property setter, so any reply with this key restarts the life
            // timer.
            TimeTillNewLife = (double)reader["TimeTillNewLife"];
            isUpdated = true;
        }
        if (reader.ContainsKey("GiftState"))
        { 
            GiftState = (int)reader["GiftState"];
            isUpdated = true;
        }
        if (reader.ContainsKey("Experience"))
        { 
            Experience = (int)reader["Experience"];
            isUpdated = true;
        }
        if (reader.ContainsKey("ProgressLocation"))
        { 
            ProgressLocation = (int)reader["ProgressLocation"];
            isUpdated = true;
        }        
        if (reader.ContainsKey("CurrentLocation"))
        { 
            CurrentLocation = (int)reader["CurrentLocation"];
            isUpdated = true;
        }        
        // This key and most that follow also need a non-null value, so a JSON null keeps the
        // earlier value.
        if (reader.ContainsKey("CurrentLocationCheckpoint") && reader["CurrentLocationCheckpoint"] != null)
        { 
            CurrentLocationCheckpoint = (string)reader["CurrentLocationCheckpoint"];
            isUpdated = true;
        }        
        if (reader.ContainsKey("PremiumCoins"))
        { 
            PremiumCoins= (int)reader["PremiumCoins"];
            isUpdated = true;
        }
        if (reader.ContainsKey("UserScoreList") && reader["UserScoreList"] != null)
        {   UserScoreList = (string)reader["UserScoreList"];
            isUpdated = true;
        }
        if (reader.ContainsKey("Perks") && reader["Perks"] != null)
        {
            Perks = (string)reader["Perks"];
            isUpdated = true;
        }
        if (reader.ContainsKey("Bombs") && reader["Bombs"] != null)
        {
            Bombs = (int)reader["Bombs"];
            isUpdated = true;
        }
        if (reader.ContainsKey("CoinMagnet") && reader["CoinMagnet"] != null)
        {
            CoinMagnet = (bool)reader["CoinMagnet"];
            isUpdated = true;
        }
        if (reader.ContainsKey("ExtraHealth") && reader["ExtraHealth"] != null)
        {
            ExtraHealth = (bool)reader["ExtraHealth"];
            isUpdated = true;
        }
        if (reader.ContainsKey("GameplayTutorialCompleted") && reader["GameplayTutorialCompleted"] != null)
        {
            GameplayTutorialCompleted = (bool)reader["GameplayTutorialCompleted"];
            isUpdated = true;
        }
        if (reader.ContainsKey("MenuTutorialPart1Completed") && reader["MenuTutorialPart1Completed"] != null)
        {
            MenuTutorialPart1Completed = (bool)reader["MenuTutorialPart1Completed"];
            isUpdated = true;
        }
        if (reader.ContainsKey("MenuTutorialPart2Completed") && reader["MenuTutorialPart2Completed"] != null)
        {
            MenuTutorialPart2Completed = (bool)reader["MenuTutorialPart2Completed"];
            isUpdated = true;
        }
        if (reader.ContainsKey("Paywall") && reader["Paywall"] != null)
        {
            Paywall = (int)reader["Paywall"];
            isUpdated = true;
        }
        if (reader.ContainsKey("StarmatterToday") && reader["StarmatterToday"] != null)
        {
            StarmatterToday = (int)reader["StarmatterToday"];
            isUpdated = true;
        }
        if (reader.ContainsKey("V4VCStarmatter") && reader["V4VCStarmatter"] != null)
        {
            V4VCStarmatter = (int)reader["V4VCStarmatter"];
            isUpdated = true;
        }

        if (reader.ContainsKey("MaxV4VCStarmatter") && reader["MaxV4VCStarmatter"] != null)
        {
            MaxV4VCStarmatter = (int)reader["MaxV4VCStarmatter"];
            isUpdated = true;
        }


                
        // Fires at most once per reply, after all fields are set, and only if at least one known
        // key was present.
        if (isUpdated && _userUpdated!=null)
            _userUpdated();
        return true;
    }
};
