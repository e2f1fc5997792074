/*
 * Runs a step-by-step tutorial over the main menu. Start builds two step lists and picks one from
 * the user's progress location and completion flags, then starts a coroutine that walks the chosen
 * list. For each step the coroutine publishes the step's Lock, calls its OnShow, and waits until
 * Next sets the shared _next flag. Dialog steps pass Next as the message-window button callback.
 * Highlight steps bring one control forward on z, set its animator's "Tutorial" bool, and advance
 * only when Next is called from outside the step. The last step of part two reports completion to
 * the server before it advances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Base.Network;

public class MenuTutorial : View<MainMenuViewModel> 
{
    public MenuTutorialMessageWindow MessageWindow;
    public GameObject BackgroundGameObject;

    /// <summary>
    /// Faction panels that the intro steps of part two show one at a time.
    /// </summary>
    public GameObject Mercs;
    public GameObject Pirates;
    public GameObject Corps;
    /// <summary>
    /// Arrow objects that single steps switch on and that the following step switches off.
    /// </summary>
    public GameObject ItemLvlArrow;
    public GameObject TopBarArrow;

    public tk2dSprite _BackgroundSprite;
    /// <summary>
    /// Click source of the full-screen background; Start forwards its clicks to the current step's
    /// OnClick.
    /// </summary>
    public tk2dUIItem _BackgroundUiItem;
    /// <summary>
    /// Controls that steps highlight by setting their z to DepthPosition (or a fixed z), keeping x
    /// and y.
    /// </summary>
    public Transform PlayButton;
    public Transform GunshopButton;
    public Transform Topbar;
    public Transform FirstWeaponSlot;
    public Transform Hullshop;
    public Transform BuyWeapon;
    public Transform BuyShip;
    public Transform BuyWithCredsWeapon;
    public Transform BuyWithCredsShip;
    public Transform BackFromWeapons;
    public Transform EquipShip;
    public Transform EquipWeapon;
    public Transform HullsSelection;
    public Transform WeaponsSelection;

    /// <summary>
    /// Animators that get the "Tutorial" bool set to true when their control is highlighted.
    /// </summary>
    public Animator PlayButtonAnimator;
    public Animator GunshopButtonAnimator;
    public Animator FirstWeaponSlotAnimator;
    public Animator HullshopAnimator;
    public Animator BuyWeaponAnimator;
    public Animator BuyShipAnimator;
    public Animator BuyWithCredsWeaponAnimator;
    public Animator BuyWithCredsShipAnimator;
    public Animator BackFromWeaponsAnimator;
    public Animator EquipShipAnimator;
    public Animator EquipWeaponAnimator;
    public Transform MapContainer;
    public Transform PregameShopPlayButton;
    public Animator PregameShopPlayButtonAnimator;

    /// <summary>
    /// One tutorial step. OnShow runs when the step becomes current, OnClick is called on a
    /// background click, and Lock is published while the step waits.
    /// </summary>
    private class MenuTutorialStep
    {
        public Action OnShow, OnClick;
        public MenuTutorialLock Lock;
    }

    /// <summary>
    /// Names the one menu control a step expects the player to use; All marks dialog-only steps,
    /// and None holds while no sequence runs.
    /// </summary>
    public enum MenuTutorialLock
    {
        All,
        MainScreenPlay,
        Map,
        None,
        StartLevel,
        WeaponShop,
        Hullshop,
        SelectWeaponSlot,
        BuyWeapon,
        BuyShip,
        BuyWithCredsWeapon,
        BuyWithCredsShip,
        BackFromWeapons,
        EquipWeapon,
        EquipShip
    }

    /// <summary>
    /// True while a tutorial sequence is due or running; Start sets it and the coroutine clears it
    /// after the last step.
    /// </summary>
    public bool Active { get; private set; }
    /// <summary>
    /// Lock of the current step, which the coroutine sets before each OnShow; None before and after
    /// a sequence.
    /// </summary>
    public MenuTutorialLock Lock { get; private set; }
    public bool _debug = true;

    /// <summary>
    /// Message window positions. Only x and y reach ShowMessage, because the Vector2 parameter
    /// drops z.
    /// </summary>
    public Vector3 FirstPosition = new Vector3(0, -2.0f);
    public Vector3 SecondPosition = new Vector3(0, 4.0f);
    /// <summary>
    /// Z value given to a highlighted control so that it sits in front of the tutorial background.
    /// </summary>
    public float DepthPosition = -10.0f;

    /// <summary>
    /// Set by Next; the coroutine polls it each frame and resets it once per step.
    /// </summary>
    private bool _next;
    private MenuTutorialStep _currentStep;

    /// <summary>
    /// Required override of View; this view binds nothing.
    /// </summary>
    public override void Bind()
    {
    }

    private void Start()
    {
        // Runs the base View start logic before the tutorial is set up.
        base.Start();

        Time.timeScale = 1.0f;

        _currentStep = null;
        // The background stays hidden until the first step's OnShow turns it on.
        BackgroundGameObject.SetActive(false);
        // The lambda reads _currentStep at click time, so it always forwards to the step that is
        // current at that moment; it does nothing when there is no step or the step has no
        // OnClick.
        _BackgroundUiItem.OnClick += () => { if (_currentStep != null && _currentStep.OnClick != null) _currentStep.OnClick(); };
        // Lock stays None until a sequence starts, so nothing is locked when no tutorial runs.
        Lock = MenuTutorialLock.None;

        // Part one has four steps: an intro dialog, then the main Play button, the map (scrolling
        // off), and the pregame start button, each highlighted in turn.
        List<MenuTutorialStep> stepListPartOne = new List<MenuTutorialStep>
        {
            // 00 //
            new MenuTutorialStep 
            { 
                OnShow = () => 
                { 
                    BackgroundGameObject.SetActive(true);
                    // Passing Next as the button callback makes a press of the window button
                    // advance the coroutine to the next step.
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_00_1"), FirstPosition, true, TranslationManager.Instance.GetTranslation("MenuTut_00_1_1"), Next); 
                },
                Lock = MenuTutorialLock.All
            },
            new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_00_2"), SecondPosition);
                    // Only z changes, so the button keeps its place on screen but sits in front of
                    // the background.
                    PlayButton.position = new Vector3(PlayButton.position.x, PlayButton.position.y, DepthPosition);
                    PlayButtonAnimator.SetBool("Tutorial", true);
                }, Lock = MenuTutorialLock.MainScreenPlay
             },
            new MenuTutorialStep 
             { 
                OnShow = () => 
                { 
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_00_3"), FirstPosition);
                    MapContainer.position = new Vector3(MapContainer.position.x, MapContainer.position.y, DepthPosition);
                    // Turns off wheel and swipe scrolling so the highlighted map stays still; if
                    // the container has no scrollable area, this is skipped.
                    tk2dUIScrollableArea area = MapContainer.GetComponent<tk2dUIScrollableArea>();
                    if (area != null)
                    {
                        area.allowScrollWheel = false;
                        area.allowSwipeScrolling = false;
                    }
                },
                Lock = MenuTutorialLock.Map
             },
             new MenuTutorialStep 
             { 
                OnShow = () => 
                { 
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_00_4"), SecondPosition);
                    PregameShopPlayButton.position = new Vector3(PregameShopPlayButton.position.x, PregameShopPlayButton.position.y, DepthPosition);
                    PregameShopPlayButtonAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.StartLevel
             }
        };

        // Part two runs in this order: intro dialogs; hull shop purchase, paying with credits and
        // equipping; back from the shop; the weapon shop button; faction intros; weapon slot,
        // purchase, paying with credits and equipping; the top bar; and a final step that reports
        // completion.
        List<MenuTutorialStep> stepListPartTwo = new List<MenuTutorialStep>
        {
             // 00 //
             new MenuTutorialStep 
            { 
                OnShow = () => 
                { 
                    BackgroundGameObject.SetActive(true);
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_01_1"), SecondPosition, true, TranslationManager.Instance.GetTranslation("MenuTut_01_1_1"), Next); 
                },
                Lock = MenuTutorialLock.All
            },
            new MenuTutorialStep 
            { 
                OnShow = () => 
                { 
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_01_2"), SecondPosition, true, TranslationManager.Instance.GetTranslation("MenuTut_01_1_1"), Next); 
                },
                Lock = MenuTutorialLock.All
            },
            new MenuTutorialStep 
             { 
                OnShow = () =>
                {
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_04_2"), SecondPosition);
                    Hullshop.position = new Vector3(Hullshop.position.x, Hullshop.position.y, DepthPosition);
                    HullshopAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.Hullshop
            },
             new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_04_3"), SecondPosition);
                    // The buy button gets a fixed z of -21, while the hull list uses
                    // DepthPosition.
                    BuyShip.position = new Vector3(BuyShip.position.x, BuyShip.position.y, -21.0f);
                    HullsSelection.position = new Vector3(HullsSelection.position.x, HullsSelection.position.y, DepthPosition);
                    BuyShipAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.BuyShip
             },
             new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_04_4"), SecondPosition);
                    BuyWithCredsShip.position = new Vector3(BuyWithCredsShip.position.x, BuyWithCredsShip.position.y, DepthPosition);
                    BuyWithCredsShipAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.BuyWithCredsShip
            },
             new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_04_5"), SecondPosition);
                    EquipShip.position = new Vector3(EquipShip.position.x, EquipShip.position.y, DepthPosition);
                    EquipShipAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.EquipShip
            },
             new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_04_1"), SecondPosition);
                    BackFromWeapons.position = new Vector3(BackFromWeapons.position.x, BackFromWeapons.position.y, DepthPosition);
                    BackFromWeaponsAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.BackFromWeapons
            },
            new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_02_1"), SecondPosition);
                    GunshopButton.position = new Vector3(GunshopButton.position.x, GunshopButton.position.y, DepthPosition);
                    GunshopButtonAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.WeaponShop
             },
             new MenuTutorialStep 
            { 
                OnShow = () => 
                { 
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_02_2"), SecondPosition, true, TranslationManager.Instance.GetTranslation("MenuTut_01_1_1"), Next); 
                },
                Lock = MenuTutorialLock.All
            },
             new MenuTutorialStep 
            { 
                OnShow = () => 
                { 
                    // The faction steps swap panels: each one hides the panel shown by the step
                    // before and shows its own, and the fourth step only hides Corps.
                    Mercs.SetActive(true);
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_03_1"), SecondPosition, true, TranslationManager.Instance.GetTranslation("MenuTut_01_1_1"), Next); 
                },
                Lock = MenuTutorialLock.All
            },
            new MenuTutorialStep 
            { 
                OnShow = () => 
                {
                    Mercs.SetActive(false);
                    Pirates.SetActive(true);
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_03_2"), SecondPosition, true, TranslationManager.Instance.GetTranslation("MenuTut_01_1_1"), Next); 
                },
                Lock = MenuTutorialLock.All
            },
            new MenuTutorialStep 
            { 
                OnShow = () => 
                {
                    Pirates.SetActive(false);
                    Corps.SetActive(true);
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_03_3"), SecondPosition, true, TranslationManager.Instance.GetTranslation("MenuTut_01_1_1"), Next); 
                },
                Lock = MenuTutorialLock.All
            },
            new MenuTutorialStep 
            { 
                OnShow = () => 
                {
                    Corps.SetActive(false);
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_03_4"), SecondPosition, true, TranslationManager.Instance.GetTranslation("MenuTut_01_1_1"), Next); 
                },
                Lock = MenuTutorialLock.All
            },
            new MenuTutorialStep 
             { 
                OnShow = () =>
                {
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_03_5"), FirstPosition);
                    FirstWeaponSlot.position = new Vector3(FirstWeaponSlot.position.x, FirstWeaponSlot.position.y, DepthPosition);
                    FirstWeaponSlotAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.SelectWeaponSlot
             },
             new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    // Raises the window 1.5 units above SecondPosition; with the default (0, 4) it
                    // is placed at (0, 5.5).
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_03_6"), SecondPosition + Vector3.up * 1.5f);
                    BuyWeapon.position = new Vector3(BuyWeapon.position.x, BuyWeapon.position.y, DepthPosition);
                    // The level arrow is shown for this step only; the next step's OnShow hides it
                    // again.
                    ItemLvlArrow.SetActive(true);
                    WeaponsSelection.position = new Vector3(WeaponsSelection.position.x, WeaponsSelection.position.y, DepthPosition);
                    BuyWeaponAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.BuyWeapon
            },
             new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_03_7"), SecondPosition);
                    ItemLvlArrow.SetActive(false);
                    BuyWithCredsWeapon.position = new Vector3(BuyWithCredsWeapon.position.x, BuyWithCredsWeapon.position.y, DepthPosition);
                    BuyWithCredsWeaponAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.BuyWithCredsWeapon
             },
             new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_03_8"), SecondPosition);
                    EquipWeapon.position = new Vector3(EquipWeapon.position.x, EquipWeapon.position.y, DepthPosition);
                    EquipWeaponAnimator.SetBool("Tutorial", true);
                }, 
                Lock = MenuTutorialLock.EquipWeapon
             },
             new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    // Brings the top bar forward for this dialog; the next step sets its z to -15.
                    TopBarArrow.SetActive(true);
                    Topbar.position = new Vector3(Topbar.position.x, Topbar.position.y, DepthPosition);
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_04_6"), FirstPosition, true, TranslationManager.Instance.GetTranslation("MenuTut_01_1_1"), Next);
                }, 
                Lock = MenuTutorialLock.All
             },
             new MenuTutorialStep 
            { 
                OnShow = () =>
                {
                    TopBarArrow.SetActive(false);
                    Topbar.position = new Vector3(Topbar.position.x, Topbar.position.y, -15.0f);
                    // The final button shows the please-wait state and sends completion. Only on
                    // success does it hide the wait, call Next so the coroutine finishes, and hide
                    // the window and background. On failure SendTutorial's error dialogs take
                    // over.
                    MessageWindow.ShowMessage("Dad portrait", TranslationManager.Instance.GetTranslation("MenuTut_04_7"), SecondPosition, true, TranslationManager.Instance.GetTranslation("MenuTut_04_7_1"), () =>
                    {
                        Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
                        SendTutorial(() =>
                        {
                            Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
                            Next();
                            MessageWindow.SetActive(false);
                            BackgroundGameObject.SetActive(false);
                        });
                    }); 
                }, 
                Lock = MenuTutorialLock.All
             }
        };

        // Active only at progress location 0 with part one not done, or at location 1 with part
        // two not done; any other location leaves the tutorial off.
        Active = (UserController.NetworkModel.ProgressLocation == 0 && !UserController.NetworkModel.MenuTutorialPart1Completed) ||
                 (UserController.NetworkModel.ProgressLocation == 1 && !UserController.NetworkModel.MenuTutorialPart2Completed);

        if (!Active) Time.timeScale = 1.0f;

        // The progress location picks the list: 0 runs part one and 1 runs part two.
        if (Active && UserController.NetworkModel.ProgressLocation == 0)
        {
            StartCoroutine(ShowTutorialDialogs(stepListPartOne));
        }
        else if (Active && UserController.NetworkModel.ProgressLocation == 1)
        {
            StartCoroutine(ShowTutorialDialogs(stepListPartTwo));
        }
    }

    /// <summary>
    /// Reports tutorial state 3 to the server and calls onComplete on success. The retry buttons
    /// call this method again with the same callback, so the chain continues until it succeeds or
    /// the player restarts or quits.
    /// </summary>
    private static void SendTutorial(Action onComplete)
    {
        GameNetworkController.SetTutorialState(3, onComplete, (error) =>
        {
            // Connection failures and timeouts offer a retry. Missing user or controller sends the
            // player back to LoginScene. A wrong API level quits, a wrong game ID offers quit or
            // restart, and any other error quits.
            switch (error)
            {
                case "ConnectionFailed":
                    MessageBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_RetryButton", () => SendTutorial(onComplete));
                    break;

                case "ConnectionTimeout":
                    MessageBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_RetryButton", () => SendTutorial(onComplete));
                    break;

                case "UserControllerNotInitialized":
                case "UserNotFound":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => Application.LoadLevel("LoginScene"));
                    break;

                case "WrongAPILevel":
                    MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                    break;

                case "WrongGameID":
                    DialogBox.ShowTranslatedWindow("Error_WrongGameID",
                        "MessageBox_ExitButton", "MessageBox_RestartButton",
                        Application.Quit, () => Application.LoadLevel("LoginScene"));
                    break;

                default:
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                    break;
            }
        });
    }

    /// <summary>
    /// For each step, sets _currentStep and Lock before calling OnShow, so background clicks and
    /// lock checks already see the new step while it shows.
    /// </summary>
    private IEnumerator ShowTutorialDialogs(IEnumerable<MenuTutorialStep> stepList)
    {
        foreach (MenuTutorialStep step in stepList)
        {
            _currentStep = step;
            Lock = step.Lock;
            step.OnShow();

            while(!_next) yield return null;
            // Clears the flag so that one Next advances exactly one step, even if it was called
            // several times.
            _next = false;
        }

        
        // Ends the sequence; _currentStep still points at the last step, so background clicks keep
        // forwarding to its OnClick.
        Active = false;
        Lock = MenuTutorialLock.None;
    }

    /// <summary>
    /// Only sets the flag; a call made while no step is waiting is kept until the coroutine next
    /// checks it.
    /// </summary>
    public void Next()
    {
        _next = true;
    }
}
