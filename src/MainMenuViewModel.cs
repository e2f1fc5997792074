/*
 * Holds the main menu's shared state as public readonly fields that views bind to directly. Each
 * field has a property that reads and writes its Value, and command slots are filled by
 * MainMenuController.CreateMainMenu. Views observe fields such as _Screen,
 * _GoodiesShopWindowProperty and _PleaseWaitMessageWindowProperty, while controllers and views
 * write through the properties. Panel states start Hidden, the goodies tab starts on Lives and
 * Screen starts on StartScreen; the other fields are created without an initial value.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuViewModel : ViewModel
{
    /// <summary>
    /// Field names are not uniform, some ending in Property and some not, and the bindings in the
    /// views use these exact names.
    /// </summary>
    public readonly P<HullViewModel> _HullSelectedAtShop = new P<HullViewModel>();
    public readonly P<WeaponViewModel> _WeaponSelectedAtShopProperty = new P<WeaponViewModel>();
    public readonly P<ScrollerViewModel> _Scroller = new P<ScrollerViewModel>();
    /// <summary>
    /// Holds the selected slot's view object rather than a view model; ShowStartScreen and
    /// ShowWeaponShop clear it.
    /// </summary>
    public readonly P<WeaponShopSlotView> _SlotSelectedAtShop = new P<WeaponShopSlotView>();
    public readonly P<MainMenuScreen> _Screen = new P<MainMenuScreen>(MainMenuScreen.StartScreen);

    /// <summary>
    /// No initial value is given here; CreateMainMenu sets it to None.
    /// </summary>
    public readonly P<PurchaseConfirmWindow> _PurchaseWindow =
        new P<PurchaseConfirmWindow>();

    public readonly P<PreGameShopWindowState> _PreGameShopWindowProperty = new P<PreGameShopWindowState>(PreGameShopWindowState.Hidden);
    public readonly P<GoodiesShopState> _GoodiesShopWindowProperty = new P<GoodiesShopState>(GoodiesShopState.Hidden);
    public readonly P<GoodiesShopTabsState> _GoodiesShopCurrentTabProperty = new P<GoodiesShopTabsState>(GoodiesShopTabsState.Lives);
    /// <summary>
    /// Set by ShowWeaponShop from the equipped hull's front and rear weapon lists.
    /// </summary>
    public readonly P<List<WeaponViewModel>> _FrontWeaponsSelectedAtShop = new P<List<WeaponViewModel>>();
    public readonly P<List<WeaponViewModel>> _RearWeaponsSelectedAtShop = new P<List<WeaponViewModel>>();

    public readonly P<PleaseWaitMessageState> _PleaseWaitMessageWindowProperty =
        new P<PleaseWaitMessageState>(PleaseWaitMessageState
                                          .Hidden);

    /// <summary>
    /// Null until CreateMainMenu assigns them; views run them through ExecuteCommand.
    /// </summary>
    public ICommand ShowHullShop { get; set; }
    public ICommand ShowStartScreen { get; set; }
    public ICommand ShowWeaponShop { get; set; }

    /// <summary>
    /// Takes the level file name as Key and the level number as Value.
    /// </summary>
    public ICommand<KeyValuePair<string, int>> StartGame { get; set; }
    public ICommand ConfirmHullPurchase { get; set; }
    public ICommand ConfirmWeaponPurchase { get; set; }
    public ICommand ClosePurchaseConfirmationWindow { get; set; }

    /// <summary>
    /// Хулл выбранный в меню магазина
    /// </summary>
    public HullViewModel HullSelectedAtShop
    {
        get
        {
            return _HullSelectedAtShop.Value;
        }
        set
        {
            _HullSelectedAtShop.Value = value;
        }
    }

    public WeaponViewModel WeaponSelectedAtShop
    {
        get
        {
            return _WeaponSelectedAtShopProperty.Value;
        }
        set
        {
            _WeaponSelectedAtShopProperty.Value = value;
        }
    }

    public ScrollerViewModel Scroller
    {
        get
        {
            return _Scroller.Value;
        }
        set
        {
            _Scroller.Value = value;
        }
    }

    public WeaponShopSlotView SlotSelectedAtShop
    {
        get
        {
            return _SlotSelectedAtShop.Value;
        }
        set
        {
            _SlotSelectedAtShop.Value = value;
        }
    }

    public MainMenuScreen Screen
    {
        get
        {
            return _Screen.Value;
        }
        set
        {
            // Every screen change is written to the Unity log before the value is stored.
            Debug.Log(value);
            _Screen.Value = value;
        }
    }

    /// <summary>
    /// Передние пушки в меню магазина
    /// </summary>
    public List<WeaponViewModel> FrontWeaponsSelectedAtShop
    {
        get
        {
            return _FrontWeaponsSelectedAtShop.Value;
        }
        set
        {
            _FrontWeaponsSelectedAtShop.Value = value;
        }
    }

    /// <summary>
    /// Задние пушки в меню магазина
    /// </summary>
    public List<WeaponViewModel> RearWeaponsSelectedAtShop
    {
        get
        {
            return _RearWeaponsSelectedAtShop.Value;
        }
        set
        {
            _RearWeaponsSelectedAtShop.Value = value;
        }
    }

    public PurchaseConfirmWindow PurchaseWindow
    {
        get
        {
            return _PurchaseWindow.Value;
        }
        set
        {
            _PurchaseWindow.Value = value;
        }
    }
    public PreGameShopWindowState PreGameShopWindow
    {
        get
        {
            return _PreGameShopWindowProperty.Value;
        }
        set
        {
            _PreGameShopWindowProperty.Value = value;
        }
    }
    public GoodiesShopState GoodiesShopWindow
    {
        get
        {
            return _GoodiesShopWindowProperty.Value;
        }
        set
        {
            _GoodiesShopWindowProperty.Value = value;
        }
    }
    public GoodiesShopTabsState GoodiesShopCurrentTab
    {
        get
        {
            return _GoodiesShopCurrentTabProperty.Value;
        }
        set
        {
            _GoodiesShopCurrentTabProperty.Value = value;
        }
    }

    /// <summary>
    /// StartGame and SendTutorial set this to Shown before their network calls. Their failure paths
    /// hide it again, and so do the store purchase events in GoodiesShopView.
    /// </summary>
    public PleaseWaitMessageState PleaseWaitMessageWindow
    {
        get
        {
            return _PleaseWaitMessageWindowProperty.Value;
        }
        set
        {
            _PleaseWaitMessageWindowProperty.Value = value;
        }
    }
}
