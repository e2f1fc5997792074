using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

/// <summary>
/// The game's start, in the login scene, kept across scene loads: translations, the store, Facebook, the
/// saved music choice, the log-in, the catalogues and the one ScrollerViewModel the menu views take their
/// models from; then the main menu, or the gameplay tutorial (level -1) until the account has completed it.
/// </summary>
public class InitGame : MonoBehaviour
{
    public static InitGame Instance { get; private set; }
    public static bool SoomlaInitialized { get; private set; }

    public SoomlaInApp Inapp { get; private set; }
    public ScrollerViewModel Scroller { get; private set; }

    private void Awake()
    {
        // Back in the login scene (a restart or a chosen save), this start replaces the kept one
        // and takes over its store, which must exist only once.
        if (Instance != null)
        {
            Inapp = Instance.Inapp;
            Destroy(Instance.gameObject);
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        StartCoroutine(Run());
    }

    private IEnumerator Run()
    {
        Debug.Log("InitGame: translations");
        TranslationManager.Instance.Initialize();
        if (Inapp == null)
        {
            Debug.Log("InitGame: store");
            StoreEvents.OnSoomlaStoreInitialized += () => SoomlaInitialized = true;
            Inapp = new SoomlaInApp();
        }

        if (!Facebook.Unity.FB.IsInitialized)
            Facebook.Unity.FB.Init();

        // The saved music choice; the mute state outlives scenes, so it is set, not toggled, on each start.
        if (SoundManager.IsMusicMuted() == UserController.LocalModel.Music)
            SoundManager.MuteMusic();

        Debug.Log("InitGame: logging in");
        bool loggedIn = false;
        // UserUpdated is raised inside the log-in reply, just before Initialized is set.
        UserController.CreateController(null, UserController.LoginPlatform.Local, () => loggedIn = true, ShowError);
        while (!loggedIn || !UserController.Initialized)
            yield return null;
        Debug.Log("InitGame: logged in as " + UserController.NetworkModel.SocialId);

        Debug.Log("InitGame: loading the hull, weapon and level catalogues");
        int loaded = 0;
        // One error box for the three loads, whichever fails first.
        bool failed = false;
        System.Action<string> onError = error => { if (!failed) ShowError(error); failed = true; };
        HullNetworkController.LoadModels(() => loaded++, onError);
        WeaponNetworkController.LoadModels(() => loaded++, onError);
        LevelNetworkController.LoadModels(() => loaded++, onError);
        while (loaded < 3)
            yield return null;

        Debug.Log("InitGame: building the menu models");
        Scroller = new ScrollerViewModel { Hulls = new List<HullViewModel>(), Weapons = new List<WeaponViewModel>() };
        foreach (WeaponNetworkModel weapon in WeaponNetworkController.WeaponNetworkModels)
        {
            var weaponViewModel = new WeaponViewModel { ItemId = weapon.ItemId, Sprite = weapon.Sprite };
            WeaponNetworkController.FillViewModel(weaponViewModel);
            Scroller.Weapons.Add(weaponViewModel);
        }
        var hullController = new HullController();
        foreach (HullNetworkModel hull in HullNetworkController.HullNetworkModels)
            Scroller.Hulls.Add(hullController.CreateHull(Scroller, hull));
        Scroller.MainMenu = new MainMenuController().CreateMainMenu(Scroller);
        Scroller.Player = new PlayerController().CreatePlayer(Scroller);

        if (UserController.NetworkModel.GameplayTutorialCompleted)
        {
            Debug.Log("InitGame: loading MainMenu");
            Application.LoadLevel("MainMenu");
        }
        else
        {
            // Started as the play button starts a level: the level file, then level -1.
            Debug.Log("InitGame: starting the gameplay tutorial");
            Scroller.MainMenu.StartGame.Execute(new KeyValuePair<string, int>("tutorial", -1));
        }
    }

    /// <summary>
    /// Errors of the log-in and the catalogue loads. A wrong version quits; any other error offers
    /// to quit or to start again from the login scene.
    /// </summary>
    private void ShowError(string error)
    {
        Debug.Log("InitGame: error " + error);
        if (error == "WrongAPILevel")
        {
            MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
            return;
        }
        string message = "Error_UnexpectedError";
        switch (error)
        {
            case "ConnectionFailed":
            case "ConnectionTimeout":
            case "FailedLoadHulls":
            case "FailedLoadWeapons":
            case "FailedLoadLevels":
                message = "Error_" + error;
                break;
        }
        DialogBox.ShowTranslatedWindow(message, "MessageBox_ExitButton", "MessageBox_RetryButton", Application.Quit, () => Application.LoadLevel("LoginScene"));
    }
}
