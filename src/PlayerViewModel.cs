/*
 * Holds the player's observable state as P fields that views bind to, each paired with a plain
 * property that reads and writes its Value. The seven command properties are null until
 * PlayerController.CreatePlayer assigns every one of them.
 */
using System.Collections.Generic;

public class PlayerViewModel : ViewModel
{
    /// <summary>
    /// Credits, star matter, level and lives start at 0 until PlayerController copies in the
    /// network values.
    /// </summary>
    public readonly P<int> _Credits = new P<int>(0);
    public readonly P<int> _StarMatter = new P<int>(0);
    public readonly P<HullViewModel> _EquippedHull = new P<HullViewModel>();
    public readonly P<int> _Level = new P<int>(0);
    public readonly P<int> _Lives = new P<int>(0);
    public readonly P<List<HullViewModel>> _OwnedHulls = new P<List<HullViewModel>>();
    public readonly P<List<WeaponViewModel>> _OwnedWeapons = new P<List<WeaponViewModel>>();
    public readonly P<ScrollerViewModel> _Scroller = new P<ScrollerViewModel>();
    /// <summary>
    /// Backs Bombs; BombsView binds to this field.
    /// </summary>
    public readonly P<int> _BombsProperty = new P<int>();


    /// <summary>
    /// Takes the premium flag: true pays in StarMatter, false in Credits.
    /// </summary>
    public ICommand<bool> BuyHull
    {
        get;
        set;
    }

    public ICommand<bool> BuyWeapon
    {
        get;
        set;
    }

    /// <summary>
    /// Run by UpdatePlayerViewModel at the end of every refresh.
    /// </summary>
    public ICommand CheckHullOwnage
    {
        get;
        set;
    }


    public ICommand EquipHull
    {
        get;
        set;
    }


    public ICommand EquipWeapon
    {
        get;
        set;
    }


    public ICommand LevelDown
    {
        get;
        set;
    }


    public ICommand LevelUp
    {
        get;
        set;
    }


    public int Lives
    {
        get
        {
            return this._Lives.Value;
        }
        set
        {
            this._Lives.Value = value;
        }
    }

    public int Level
    {
        get
        {
            return this._Level.Value;
        }
        set
        {
            this._Level.Value = value;
        }
    }

    /// <summary>
    /// Can briefly hold a hull the player does not own, or null, until CheckHullOwnage runs.
    /// </summary>
    public HullViewModel EquippedHull
    {
        get
        {
            return this._EquippedHull.Value;
        }
        set
        {
            this._EquippedHull.Value = value;
        }
    }

    /// <summary>
    /// PlayerController replaces the whole list on each refresh; adding items to it does not go
    /// through this setter.
    /// </summary>
    public List<HullViewModel> OwnedHulls
    {
        get
        {
            return this._OwnedHulls.Value;
        }
        set
        {
            this._OwnedHulls.Value = value;
        }
    }

    public int Credits
    {
        get
        {
            return this._Credits.Value;
        }
        set
        {
            this._Credits.Value = value;
        }
    }

    public int StarMatter
    {
        get
        {
            return this._StarMatter.Value;
        }
        set
        {
            this._StarMatter.Value = value;
        }
    }

    public List<WeaponViewModel> OwnedWeapons
    {
        get
        {
            return this._OwnedWeapons.Value;
        }
        set
        {
            this._OwnedWeapons.Value = value;
        }
    }

    public ScrollerViewModel Scroller
    {
        get
        {
            return this._Scroller.Value;
        }
        set
        {
            this._Scroller.Value = value;
        }
    }

    public int Bombs
    {
        get
        {
            return this._BombsProperty.Value;
        }
        set
        {
            this._BombsProperty.Value = value;
        }
    }
}
