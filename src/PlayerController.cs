/*
 * Builds the player view model and gives it its commands: buying hulls and weapons, equipping
 * them, checking hull ownership and stepping the level. Each shop command first checks locally,
 * then shows a please-wait window, sends the request through UserController, and updates the view
 * model and hides the window on success or failure. Server error codes become translated message
 * or dialog boxes that retry the same call, reload the login scene or quit. UpdatePlayerViewModel
 * rebuilds ownership, loadouts and balances from UserController, and runs on creation and on every
 * UserUpdated event. All these callbacks read and write the one view model held in _player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerController : Controller
{
    /// <summary>
    /// Assigned by CreatePlayer; every other method and callback here relies on it already being
    /// set.
    /// </summary>
    PlayerViewModel _player;

    public PlayerController()
    {
    }

    /// <summary>
    /// Creates the view model for the given scroller and attaches each command as a closure over
    /// it. It then loads the player's data and points the shop selection at the equipped hull
    /// before returning the model.
    /// </summary>
    public PlayerViewModel CreatePlayer(ScrollerViewModel scroller)
    {
        this._player = new PlayerViewModel { Scroller = scroller };
        // The checks run in order and stop at the first failure, so only one message shows:
        // already owned, level too low, then the balance for the chosen currency. For example,
        // premium false with Credits 100 and CreditCost 150 gives the not-enough-credits message;
        // premium true compares StarMatter with StarMatterCost instead.
        this._player.BuyHull = new CommandWith<bool>(delegate (bool premium)
        {
            if (this._player.OwnedHulls.Contains(scroller.MainMenu.HullSelectedAtShop))
            {
                MessageBox.ShowTranslatedWindow("HullShop_Error_AlreadyOwned", "MessageBox_CloseButton", null);
            }
            else
                if (this._player.Level < scroller.MainMenu.HullSelectedAtShop.RequiredLevel)
                {
                    MessageBox.ShowTranslatedWindow("Shops_Error_LowLevel", "MessageBox_CloseButton", null);
                }
                else
                    if ((this._player.StarMatter < scroller.MainMenu.HullSelectedAtShop.StarMatterCost && premium) || (!premium && this._player.Credits < scroller.MainMenu.HullSelectedAtShop.CreditCost))
                    {
                        MessageBox.ShowTranslatedWindow(premium ? "Shops_Error_NotEnoughStarMatter" : "Shops_Error_NotEnoughCredits", "MessageBox_CloseButton", null);
                    }
                    else
                    {
                        this.BuyItem(scroller.MainMenu.HullSelectedAtShop, premium);
                    }
        });
        // Runs the same checks as BuyHull for the weapon chosen in the shop, using its
        // LevelRequirement; a weapon that passes all of them goes to BuyItem.
        this._player.BuyWeapon = new CommandWith<bool>(delegate (bool premium)
        {
            if (this._player.OwnedWeapons.Contains(scroller.MainMenu.WeaponSelectedAtShop))
            {
                MessageBox.ShowTranslatedWindow("WeaponShop_Error_AlreadyOwned", "MessageBox_CloseButton", null);
            }
            else
                if (this._player.Level < scroller.MainMenu.WeaponSelectedAtShop.LevelRequirement)
                {
                    MessageBox.ShowTranslatedWindow("Shops_Error_LowLevel", "MessageBox_CloseButton", null);
                }
                else
                    if ((!premium && this._player.Credits < scroller.MainMenu.WeaponSelectedAtShop.CreditCost) || (premium && this._player.StarMatter < scroller.MainMenu.WeaponSelectedAtShop.StarMatterCost))
                    {
                        MessageBox.ShowTranslatedWindow(premium ? "Shops_Error_NotEnoughStarMatter" : "Shops_Error_NotEnoughCredits", "MessageBox_CloseButton", null);
                    }
                    else
                    {
                        this.BuyItem(scroller.MainMenu.WeaponSelectedAtShop, premium);
                    }
        });
        // Keeps EquippedHull among OwnedHulls. If the equipped hull is not owned, the first owned
        // hull is equipped. Indexing an empty list throws ArgumentOutOfRangeException, and in that
        // case the first catalog hull is granted and equipped.
        this._player.CheckHullOwnage = new Command(delegate ()
        {
            if (this._player.OwnedHulls.Contains(this._player.EquippedHull))
            {
                return;
            }
            try
            {
                this._player.EquippedHull = this._player.OwnedHulls[0];
            }
            catch (ArgumentOutOfRangeException)
            {
                this._player.OwnedHulls.Add(scroller.Hulls[0]);
                this._player.EquippedHull = scroller.Hulls[0];
            }
        });

        // These commands take no argument; they act on whatever the shop has selected at the
        // moment they run.
        this._player.EquipHull = new Command(delegate ()
        {
            this.EquipHull(scroller);
        });

        this._player.EquipWeapon = new Command(delegate ()
        {
            this.EquipWeapon(scroller);
        });

        // Changes only the local Level value; nothing in these two commands is sent to the server.
        this._player.LevelUp = new Command(delegate ()
        {
            this._player.Level++;
        });

        this._player.LevelDown = new Command(delegate ()
        {
            this._player.Level--;
        });

        // Subscribing before the first refresh means later user updates rebuild this same _player
        // through UpdatePlayerViewModel.
        UserController.UserUpdated += this.UpdatePlayerViewModel;

        // Must run before the lines below, which read EquippedHull and its weapon lists.
        this.UpdatePlayerViewModel();

        this._player.Scroller.MainMenu.HullSelectedAtShop = this._player.EquippedHull;
        // The shop receives the hull's own list objects, not copies, so editing the shop selection
        // also changes the hull's lists.
        scroller.MainMenu.FrontWeaponsSelectedAtShop = this._player.EquippedHull.EquippedFrontWeapons;
        scroller.MainMenu.RearWeaponsSelectedAtShop = this._player.EquippedHull.EquippedRearWeapons;

        return this._player;
    }

    /// <summary>
    /// Puts the shop's selected weapon into the selected slot and sends the hull's full weapon set
    /// to the server; on failure the slot is restored.
    /// </summary>
    void EquipWeapon(ScrollerViewModel scroller)
    {
        this._player.Scroller.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;

        // The slot's list and the weapon it held, put back if the server refuses the loadout.
        List<WeaponViewModel> slots = null;
        // Slot numbers start at 1, so Number 2 addresses index 1.
        int slot = scroller.MainMenu.SlotSelectedAtShop.Number - 1;
        WeaponViewModel previous = null;
        // Only Front and Rear are handled; for any other type no slot changes and slots stays
        // null, which the error path checks.
        switch (scroller.MainMenu.WeaponSelectedAtShop.Type)
        {
            case WeaponType.Front:
                slots = scroller.MainMenu.FrontWeaponsSelectedAtShop;
                previous = slots[slot];
                scroller.MainMenu.FrontWeaponsSelectedAtShop[scroller.MainMenu.SlotSelectedAtShop.Number - 1] = scroller.MainMenu.WeaponSelectedAtShop;
                break;
            case WeaponType.Rear:
                slots = scroller.MainMenu.RearWeaponsSelectedAtShop;
                previous = slots[slot];
                scroller.MainMenu.RearWeaponsSelectedAtShop[scroller.MainMenu.SlotSelectedAtShop.Number - 1] = scroller.MainMenu.WeaponSelectedAtShop;
                break;
        }

        // Collects distinct item ids, front slots first and then rear, in first-seen order; front
        // [5, 5] and rear [7] give 5, 7.
        List<int> hullWeapons = new List<int>();
        foreach (WeaponViewModel weapon in scroller.MainMenu.FrontWeaponsSelectedAtShop)
        {
            if (!hullWeapons.Contains(weapon.ItemId))
                hullWeapons.Add(weapon.ItemId);
        }

        foreach (WeaponViewModel weapon in scroller.MainMenu.RearWeaponsSelectedAtShop)
        {
            if (!hullWeapons.Contains(weapon.ItemId))
                hullWeapons.Add(weapon.ItemId);
        }

        // Formats the ids as a bracketed comma list: "[5,7]" for the example above, or "[]" when
        // there are none. Format D writes plain decimal digits.
        string hullWeaponsIdCollection = "[";
        for (int i = 0; i < hullWeapons.Count; i++)
        {
            hullWeaponsIdCollection += hullWeapons[i].ToString("D");
            if (i != hullWeapons.Count - 1)
            {
                hullWeaponsIdCollection += ",";
            }
        }
        hullWeaponsIdCollection += "]";

        // On success the shop lists become the hull's equipped lists and the local model is saved.
        // Each self-assignment goes through its setter again, so whatever that setter does on
        // assignment runs once more.
        UserController.UpdateHull(_player.EquippedHull.ItemId, hullWeaponsIdCollection, delegate
            {
                _player.EquippedHull.EquippedFrontWeapons = scroller.MainMenu.FrontWeaponsSelectedAtShop;
                _player.EquippedHull.EquippedRearWeapons = scroller.MainMenu.RearWeaponsSelectedAtShop;
                scroller.MainMenu.FrontWeaponsSelectedAtShop = scroller.MainMenu.FrontWeaponsSelectedAtShop;
                scroller.MainMenu.RearWeaponsSelectedAtShop = scroller.MainMenu.RearWeaponsSelectedAtShop;

                UserController.UpdateLocalModel(_player);

                _player.Scroller.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
                _player.Scroller.MainMenu.WeaponSelectedAtShop = _player.Scroller.MainMenu.WeaponSelectedAtShop;
                _player.EquippedHull = _player.EquippedHull;
            },
            delegate (string error)
        {
            // Connection errors offer a retry that calls EquipWeapon again from the start. User
            // and item errors send the player back to the login scene, a wrong API level quits,
            // and any unknown code also quits.
            switch (error)
            {
                case "ConnectionFailed":
                    DialogBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_CloseButton", "MessageBox_RetryButton",
                        null, () =>
                        {
                            this.EquipWeapon(scroller);
                        });
                    break;
                case "ConnectionTimeout":
                    DialogBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_CloseButton", "MessageBox_RetryButton",
                        null, () =>
                        {
                            this.EquipWeapon(scroller);
                        });
                    break;
                case "UserControllerNotInitialized":
                case "UserNotFound":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () =>
                    {
                        Application.LoadLevel("LoginScene");
                    });
                    break;
                case "WrongAPILevel":
                    MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                    break;
                case "WrongGameID":
                    DialogBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton", "MessageBox_RestartButton", Application.Quit, () =>
                    {
                        Application.LoadLevel("LoginScene");
                    });
                    break;
                case "UserHaventHull":
                case "UserHaventItem":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () =>
                    {
                        Application.LoadLevel("LoginScene");
                    });
                    break;
                default:
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                    break;
            }
            // Rolls the shop selection back to the hull's stored lists; they are shared with the
            // shop, so the slot edited above first gets back the weapon it held.
            if (slots != null)
                slots[slot] = previous;
            scroller.MainMenu.FrontWeaponsSelectedAtShop = _player.EquippedHull.EquippedFrontWeapons;
            scroller.MainMenu.RearWeaponsSelectedAtShop = _player.EquippedHull.EquippedRearWeapons;
            UserController.UpdateLocalModel(_player);
            _player.Scroller.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
            _player.Scroller.MainMenu.WeaponSelectedAtShop = _player.Scroller.MainMenu.WeaponSelectedAtShop;
            _player.EquippedHull = _player.EquippedHull;
        });
    }

    /// <summary>
    /// Equips the hull chosen in the shop, sending its current front and rear weapons so the server
    /// stores that loadout with it.
    /// </summary>
    void EquipHull(ScrollerViewModel scroller)
    {
        _player.Scroller.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;

        List<int> hullWeapons = new List<int>();
        // The Where filter is checked for each element as the list grows, so ids already added are
        // skipped, giving the same order as in EquipWeapon.
        foreach (WeaponViewModel weapon in scroller.MainMenu.HullSelectedAtShop.EquippedFrontWeapons.Where(weapon => !hullWeapons.Contains(weapon.ItemId)))
        {
            hullWeapons.Add(weapon.ItemId);
        }
        foreach (WeaponViewModel weapon in scroller.MainMenu.HullSelectedAtShop.EquippedRearWeapons.Where(weapon => !hullWeapons.Contains(weapon.ItemId)))
        {
            hullWeapons.Add(weapon.ItemId);
        }

        // Builds the same bracketed id list as EquipWeapon.
        string hullWeaponsIdCollection = "[";
        for (int i = 0; i < hullWeapons.Count; i++)
        {
            hullWeaponsIdCollection += hullWeapons[i].ToString("D");
            if (i != hullWeapons.Count - 1)
            {
                hullWeaponsIdCollection += ",";
            }
        }
        hullWeaponsIdCollection += "]";


        UserController.UpdateHull(_player.Scroller.MainMenu.HullSelectedAtShop.ItemId, hullWeaponsIdCollection, delegate
        {
                // Clears the slot choice, then equips the new hull and gives the shop its weapon
                // lists before saving the local model.
                scroller.MainMenu.SlotSelectedAtShop = null;
                _player.EquippedHull = scroller.MainMenu.HullSelectedAtShop;
                scroller.MainMenu.HullSelectedAtShop = scroller.MainMenu.HullSelectedAtShop;
                scroller.MainMenu.FrontWeaponsSelectedAtShop = _player.EquippedHull.EquippedFrontWeapons;
                scroller.MainMenu.RearWeaponsSelectedAtShop = _player.EquippedHull.EquippedRearWeapons;

                UserController.UpdateLocalModel(_player);

                _player.Scroller.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
            },
            delegate (string error)
            {
                // Handles errors the same way as EquipWeapon, with retries calling EquipHull; the
                // shop selection is left unchanged.
                switch (error)
                {
                    case "ConnectionFailed":
                        DialogBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_CloseButton", "MessageBox_RetryButton",
                            null, () =>
                            {
                                this.EquipHull(scroller);
                            });
                        break;
                    case "ConnectionTimeout":
                        DialogBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_CloseButton", "MessageBox_RetryButton",
                             null, () =>
                             {
                                 this.EquipHull(scroller);
                             });
                        break;
                    case "UserControllerNotInitialized":
                    case "UserNotFound":
                       MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () =>
                        {
                            Application.LoadLevel("LoginScene");
                        });
                        break;
                    case "WrongAPILevel":
                        MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                        break;
                    case "WrongGameID":
                        DialogBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton", "MessageBox_RestartButton", Application.Quit, () =>
                        {
                            Application.LoadLevel("LoginScene");
                        });
                        break;
                    case "UserHaventHull":
                    case "UserHaventItem":
                        MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () =>
                        {
                            Application.LoadLevel("LoginScene");
                        });
                        break;
                    default:
                        MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                        break;
                }
                // Hidden after the message is shown, whichever case ran.
                _player.Scroller.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
            });
    }

    /// <summary>
    /// Sends a purchase in either currency. The server can still refuse it, and its refusals arrive
    /// as the error codes handled below.
    /// </summary>
    void BuyItem(IItem item, bool premium)
    {
        _player.Scroller.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;

        UserController.BuyItem(item, premium, delegate
        {
            // On success the selected weapon is reassigned through its setter, the purchase
            // confirmation closes and the wait window is hidden. This callback does not change
            // ownership or balances.
            _player.Scroller.MainMenu.WeaponSelectedAtShop = _player.Scroller.MainMenu.WeaponSelectedAtShop;
            _player.Scroller.MainMenu.PurchaseWindow = PurchaseConfirmWindow.None;
            _player.Scroller.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
        },
        delegate (string error)
        {
            switch (error)
            {
                case "ConnectionFailed":
                    DialogBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_CloseButton", "MessageBox_RetryButton",
                         null, () =>
                         {
                             this.BuyItem(item, premium);
                         });
                    break;
                case "ConnectionTimeout":
                    DialogBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_CloseButton", "MessageBox_RetryButton",
                     null, () =>
                     {
                         this.BuyItem(item, premium);
                     });
                    break;
                case "UserControllerNotInitialized":
                case "UserNotFound":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () =>
                    {
                        Application.LoadLevel("LoginScene");
                    });
                    break;
                case "WrongAPILevel":
                    MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                    break;
                case "WrongGameID":
                    DialogBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton", "MessageBox_RestartButton", Application.Quit, () =>
                    {
                        Application.LoadLevel("LoginScene");
                    });
                    break;
                case "ItemNotFound":
                    MessageBox.ShowTranslatedWindow("Error_ItemNotExist", "MessageBox_RestartButton", () =>
                    {
                        Application.LoadLevel("LoginScene");
                    });
                    break;
                case "MinimumLevel":
                    MessageBox.ShowTranslatedWindow("Shops_Error_LowLevel", "MessageBox_CloseButton", null);
                    break;
                // Only the premium case offers a Buy button; it finds the PlayerMenuView in the
                // scene and opens its goodies shop.
                case "InsufficientMoney":
                    if (premium)
                    {

                        DialogBox.ShowTranslatedWindow("Shops_Error_NotEnoughStarMatter", "MessageBox_CloseButton", "MessageBox_BuyButton", null, () =>
                        {

                            UnityEngine.Object.FindObjectOfType<PlayerMenuView>().ShowShop();
                        });
                    }
                    else
                    {
                        MessageBox.ShowTranslatedWindow("Shops_Error_NotEnoughCredits", "MessageBox_CloseButton", null);
                    }
                    break;

                default:
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                    break;
            }
            // Runs after any error; unlike the success path, this leaves the purchase window open.
            _player.Scroller.MainMenu.WeaponSelectedAtShop = _player.Scroller.MainMenu.WeaponSelectedAtShop;
            _player.Scroller.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
        });
    }
    /// <summary>
    /// Rebuilds the view model from UserController: ownership from the network model, per-hull
    /// loadouts from the local model, then balances and the equipped hull. The result is passed
    /// back to the local model at the end.
    /// </summary>
    void UpdatePlayerViewModel()
    {
        // Starts from a fresh list on every refresh, so earlier ownership never carries over.
        _player.OwnedHulls = new List<HullViewModel>();

        if (!UserController.Initialized)
        {
            MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () =>
            {
                Application.LoadLevel("LoginScene");
            });
        }

        try
        {
            // Maps owned hull ids to catalog entries; an id with no catalog entry is skipped.
            foreach (int hullNumber in UserController.NetworkModel.OwnedHulls)
            {
                HullViewModel hull = _player.Scroller.Hulls.FirstOrDefault(item => item.ItemId == hullNumber);
                if (hull != null)
                {
                    _player.OwnedHulls.Add(hull);
                }
            }
        }
        catch (ArgumentOutOfRangeException)
        {
            _player.OwnedHulls = new List<HullViewModel> { _player.Scroller.Hulls[0] };
        }

        _player.OwnedWeapons = new List<WeaponViewModel>();

        try
        {
            foreach (int weaponNumber in UserController.NetworkModel.OwnedWeapons)
            {
                WeaponViewModel weapon = _player.Scroller.Weapons.FirstOrDefault(item => item.ItemId == weaponNumber);
                if (weapon != null)
                {
                    _player.OwnedWeapons.Add(weapon);
                }
            }
        }
        catch (ArgumentOutOfRangeException)
        {
            _player.OwnedWeapons = new List<WeaponViewModel>();
            _player.OwnedWeapons.Add(_player.Scroller.Weapons[0]);
        }



        // Only hulls the player owns get a loadout from the stored entries.
        foreach (UserLocalModel.EquippedWeaponsOnHull weapons in UserController.LocalModel.EquippedWeaponsOnHulls)
        {
            HullViewModel hull = _player.OwnedHulls.FirstOrDefault(h => h.ItemId == weapons.Key);
            if (hull == null)
                continue;

            hull.EquippedFrontWeapons = new List<WeaponViewModel>(hull.FrontWeaponSlots);
            hull.EquippedRearWeapons = new List<WeaponViewModel>(hull.RearWeaponSlots);

            foreach (WeaponViewModel weapon in weapons.Value.FrontWeapons.Select(weaponId => _player.OwnedWeapons.FirstOrDefault(w => w.ItemId == weaponId)))
            {
                // A stored id the player does not own falls back to the first owned front weapon;
                // stored ids [3, 9] with only 3 owned give weapon 3 and then that fallback. If no
                // front weapon is owned, FirstOrDefault returns null and null is added.
                hull.EquippedFrontWeapons.Add(weapon ?? _player.OwnedWeapons.FirstOrDefault(w => w.Type == WeaponType.Front));
            }

            foreach (WeaponViewModel weapon in weapons.Value.RearWeapons.Select(weaponId => _player.OwnedWeapons.FirstOrDefault(w => w.ItemId == weaponId)))
            {
                hull.EquippedRearWeapons.Add(weapon ?? _player.OwnedWeapons.FirstOrDefault(w => w.Type == WeaponType.Rear));
            }
        }

        _player.Lives = UserController.NetworkModel.Lives;
        _player.Level = UserController.NetworkModel.Level;
        // Network Coins become Credits and PremiumCoins become StarMatter in the view model.
        _player.Credits = UserController.NetworkModel.Coins;
        _player.StarMatter = UserController.NetworkModel.PremiumCoins;
        _player.Bombs = UserController.NetworkModel.Bombs;

        try
        {
            // FirstOrDefault gives null when CurrentHull is not in the catalog; CheckHullOwnage
            // below then replaces any hull that is not owned.
            _player.EquippedHull = _player.Scroller.Hulls.FirstOrDefault(h => h.ItemId == UserController.NetworkModel.CurrentHull);
        }
        catch (ArgumentOutOfRangeException)
        {
            _player.EquippedHull = _player.OwnedHulls[0];
        }

        _player.Scroller.MainMenu.HullSelectedAtShop = _player.Scroller.MainMenu.HullSelectedAtShop;

        // Must follow the ownership rebuild, because it compares EquippedHull with the new
        // OwnedHulls.
        ExecuteCommand(_player.CheckHullOwnage);
        // Called last so it receives the final equipped hull and loadouts.
        UserController.UpdateLocalModel(_player);
    }
}
