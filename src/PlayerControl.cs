/*
 * Controls the player's ship during play. Awake reads the chosen hull from PlayerInfoBuffer to set
 * health, the free bomb cooldown and the weapons, and Start then loads the bomb prefabs
 * asynchronously. Enemies call TakeDamage and TakeCollisionDamage, and healing pickups call
 * ReceiveHealing. All three update the shared health and the low and very-low warning stages, and
 * a fatal hit starts DeathAnimPlayer, whose _isDying flag blocks damage, healing, combos and bombs
 * until Revive. Bombs and revival share one counted invincibility coroutine that drives the shield
 * sprite, and a Level of -1 swaps network bomb counts and extra health for local tutorial values.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Base.Network;
using UnityEngine;
using Random = UnityEngine.Random;

#endregion

public class PlayerControl : MonoBehaviour, IPlayerShip, IPlayerStats
{
    #region Fields

    /// <summary>
    /// Assigned in Awake and set to null in OnDestroy.
    /// </summary>
    public static PlayerControl Instance;

    /// <summary>
    /// Camera Rigidbody to perform Camera shaking on hit
    /// </summary>
    public Rigidbody2D MainCameraRigidbody2D;

    public PauseMenu _PauseMenu;

    /// <summary>
    /// Supplies LevelTime, which the premium bomb server call and the camera shake use as their
    /// clock.
    /// </summary>
    public EnemySpawner _EnemySpawner;

    public Transform MiddleAnchor;
    public Transform LeftAnchor;
    public Transform RightAnchor;

    /// <summary>
    /// Shild GameObject for ace impact on hit
    /// </summary>
    public GameObject ShieldGameObject;

    public GameObject Fireobject;
    public GameObject FullFireobject;
    public GameObject ExplosionObject;
    public GameObject ExplosionObject2;

    public string PaidBombPrefabName;

    /// <summary>
    /// Seconds between paid bomb uses, compared with Time.time in ActivatePaidBomb; PaidBombDelay
    /// and PaidBombEnding are the waits in PaidBombDamage before its first and second passes.
    /// </summary>
    public float PaidBombCooldown;
    public float PaidBombDelay;
    public float PaidBombEnding;

    /// <summary>
    /// Emmiter to activate on bomb activation
    /// </summary>
    public ParticleSystem PlayerBombEmitter;

    public AudioSource Alarmsource;
    public AudioSource ArmorSource;

    /// <summary>
    /// Counter for active shield and n-active coroutines
    /// </summary>
    private int _invincibleCoroutinesCount;

    /// <summary>
    ///     Current combo counter
    /// </summary>
    private int _comboCounter;

    /// <summary>
    /// Free bomb cooldown in seconds, overwritten in Awake from the hull.
    /// </summary>
    [SerializeField]
    private float _freeBombCd;

    /// <summary>
    ///     Cached Transform object for better performance
    /// </summary>
    private Transform _cachedTransform;

    /// <summary>
    ///     Flag for weither player has shield or not
    /// </summary>
    private bool _isInvincible;

    /// <summary>
    ///     Flag for checking is player dead or not yet
    /// </summary>
    private bool _isDying;

    /// <summary>
    ///     Next for not acknowledging collisions too fast for desired priod
    /// </summary>
    private float _lastCollisionTime;

    /// <summary>
    /// Time.time of the last accepted heal, used for the 0.1 second throttle in ReceiveHealing.
    /// </summary>
    private float _lastHealTime;

    /// <summary>
    ///     Prefab name for bomb defined by current player ship
    /// </summary>
    private string _bombPrefabStr;


    /// <summary>
    ///     ArtefactBomb prefab
    /// </summary>
    private GameObject _freeBombGameObject;

    /// <summary>
    ///     StarMatter bomb prefab
    /// </summary>
    private GameObject _paidBombGameObject;

    private HP _healthbar;

    /// <summary>
    ///     Frame number for last ArtefactBomb usage
    /// </summary>
    private float _freeBombLastUse;

    /// <summary>
    ///     Frame number for last StarMatter bomb usage
    /// </summary>
    private float _paidBombLastUse;

    /// <summary>
    /// Warning stages: low shows fire and plays the armor sound, alarm shows full fire and plays
    /// the alarm; entering alarm clears _lowStageOn, so the damage methods never leave both set.
    /// </summary>
    private bool _lowStageOn;
    private bool _alarmStageOn;

    private IEnumerator _shakeScreenEnumerator;
    #endregion

    public PlayerControl()
    {
        // Starts true so the first paid bomb is not blocked before any server call has been made.
        PaidBombAllowUse = true;
    }

    #region Properties

    /// <summary>
    /// Time interval from last use of artefact bomb
    /// </summary>
    public float FreeBombCd
    {
        get { return _freeBombCd; }
    }

    /// <summary>
    /// Frame number for last ArtefactBomb usage
    /// </summary>
    public float FreeBombLastUse
    {
        get { return _freeBombLastUse; }
    }

    /// <summary>
    /// Frame number for last StarMatter bomb usage
    /// </summary>
    public float PaidBombLastUse
    {
        get { return _paidBombLastUse; }
    }

    /// <summary>
    ///     Current player health
    /// </summary>
    [SerializeField]
    private float _health;

    [SerializeField]
    private int _score;

    /// <summary>
    ///     Current player score
    /// </summary>
    public int Score
    {
        get { return _score; }
        set { _score = value; }
    }

    [SerializeField]
    private int _coins;

    /// <summary>
    ///     Current coins earned during game
    /// </summary>
    public int Coins
    {
        get { return _coins; }
        set { _coins = value; }
    }

    [SerializeField]
    private int _starmatter;

    /// <summary>
    /// Flag indicating if paid boms can be used. So a player cannot send signal to use other bomb until current netowork operation is done
    /// </summary>
    public bool PaidBombAllowUse { get; private set; }

    /// <summary>
    ///     Current player health
    /// </summary>
    [SerializeField]
    public float Health
    {
        get { return _health; }
        private set
        {
            // Level -1 skips the network check, so the tutorial never doubles health. Example:
            // with ExtraHealth set, assigning 200 stores 400.
            bool extraHealth = PlayerInfoBuffer.Level != -1 && UserController.NetworkModel.ExtraHealth;
            this._health = extraHealth ? value * 2.0f : value;
        }
    }

    private GameplayDialogController _dialogs;

    private GameplayTutorialDialogs _tutorialDialogs;

    public int ComboCounter
    {
        get { return _comboCounter; }
    }

    public event Action<int> ComboTextAction;

    [SerializeField]
    public float MaxHealth { get; set; }

    /// <summary>
    ///     Just what it says
    /// </summary>
    public bool Dead
    {
        // Assigning true zeroes health without starting the death sequence; assigning false is
        // ignored.
        get { return this._health <= 0f; }
        set
        {
            if (value == false) return;
            this._health = 0f;
        }
    }
    /// <summary>
    ///     Just what it says
    /// </summary>
    public bool Healthlow
    {
        // Both thresholds use the hull's base maximum, not the doubled one: with Hull.MaxHealth
        // 300 the low stage starts at 100 and HealthVerylow at 30, even when health can reach 600.
        get { return this._health <= PlayerInfoBuffer.Hull.MaxHealth / 3f; }
        set
        {
            if (value == false) return;
            this._health = 0f;
        }
    }
    public bool HealthVerylow
    {
        get { return this._health <= PlayerInfoBuffer.Hull.MaxHealth / 10f; }
        set
        {
            if (value == false) return;
            this._health = 0f;
        }
    }
    #endregion

    #region //Combo

    /// <summary>
    /// Called on hit for each combo missed
    /// </summary>
    public void ComboPlus()
    {
        if (_isDying)
        {
            return;
        }

        // Each threshold matches exactly once per streak, since ComboDegrade resets the counter to
        // 0 after 1.75 seconds without a hit; the argument 0, 1 or 2 tells listeners which level
        // was reached.
        _comboCounter++;
        switch (_comboCounter)
        {
            case 10:
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("Combo"));
                ComboTextAction(0);
                break;
            case 25:
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("DoubleCombo"));
                ComboTextAction(1);
                break;
            case 50:
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("TripleCombo"));
                ComboTextAction(2);
                break;
            default:
                break;
        }
    }

    #endregion

    #region Player Damage (HIT) and healing and Revive

    /// <summary>
    /// Called from enemies on their hitting this ship
    /// </summary>
    /// <param name="damage">Damage entered;</param>
    /// <returns>TRUE - ship Destroyed. FALSE - Still working. That's it</returns>
    public bool TakeDamage(float damage)
    {
        if (_isDying)
        {
            return false;
        }
       
        // While invincible the hit is absorbed, but the stage checks below still run.
        if (!_isInvincible)
        {
           // The shake grows with damage: 50 damage gives a length of 0.4 and an offset of 0.35.
           ShakeScreen(0.2f + damage*0.004f, 0.01f, 0.15f + damage*0.004f);
            _health -= damage;
        }
        // The low stage is entered only above the very-low line, so one hit that drops past both
        // goes straight to the alarm stage below.
        if (Healthlow && !_lowStageOn && !HealthVerylow)
        {
            ArmorSource.gameObject.SetActive(true);
            Fireobject.SetActive(true);
            _lowStageOn = true;
            _healthbar.ChangeColor(1);
        }
        // Entering alarm turns the armor sound off and clears _lowStageOn, so a later heal can
        // re-enter the low stage.
        if (HealthVerylow && !_alarmStageOn)
        {
            ArmorSource.gameObject.SetActive(false);
            Alarmsource.gameObject.SetActive(true);
            FullFireobject.SetActive(true);
            _lowStageOn = false;
            _alarmStageOn = true;
            _healthbar.ChangeColor(2);
        }

        if (Dead == false)
        {
            return false;
        }

       // StartCoroutine runs DeathAnimPlayer up to its first yield at once, so _isDying is already
       // true when this returns and later hits return false.
       StartCoroutine(DeathAnimPlayer());

        return true;
    }

    /// <summary>
    /// Called from enemies on their collision with player ship. For more impact comparing default "TakeDamage" method
    /// </summary>
    /// <param name="damage">Damage entered;</param>
    public void TakeCollisionDamage(float damage)
    {
        if (_isDying)
        {
            return;
        }
        // So damage isn't instant
        if (Time.time - _lastCollisionTime < 0.5f)
        {
            return;
        }

        if (!_isInvincible)
        {
            _health -= damage;
        }

        if (Healthlow && !_lowStageOn && !HealthVerylow)
        {
            ArmorSource.gameObject.SetActive(true);
            Fireobject.SetActive(true);
            _lowStageOn = true;
            _healthbar.ChangeColor(1);
        }
        if (HealthVerylow && !_alarmStageOn)
        {
            ArmorSource.gameObject.SetActive(false);
            Alarmsource.gameObject.SetActive(true);
            FullFireobject.SetActive(true);
            _lowStageOn = false;
            _alarmStageOn = true;
            _healthbar.ChangeColor(2);
        }

        if (Dead)
        {
            StartCoroutine(DeathAnimPlayer());
        }
        // The timestamp is updated even while invincible, so a shielded collision still opens a
        // new 0.5 second window; Start also sets it, so the first half second of play ignores
        // collisions.
        _lastCollisionTime = Time.time;
    }

    /// <summary>
    /// Called from CoinsStar objects to increase player health
    /// </summary>
    /// <param name="heal">Heal entered;</param>
    public void ReceiveHealing(float heal)
    {
        if (_isDying)
        {
            return;
        }
        // Heals closer than 0.1 seconds to the previous accepted one are dropped.
        if (Time.time - _lastHealTime < 0.1f)
        {
            return;
        }
        // Each heal adds 15 % of MaxHealth: with MaxHealth 200 that is 30, capped at 200 (400 with
        // extra health, which the Health setter doubles).
        float maxHealth = (PlayerInfoBuffer.Level != -1 && UserController.NetworkModel.ExtraHealth) ? MaxHealth * 2.0f : MaxHealth;
        _health += MaxHealth*0.15f;
        if (_health > maxHealth)
        {
            _health = maxHealth;
        }
        // Rising above the very-low line turns the alarm off and sets bar colour 1; the checks
        // below then choose between the normal and the low stage.
        if (HealthVerylow == false)
        {
            Alarmsource.gameObject.SetActive(false);
            FullFireobject.SetActive(false);
            _alarmStageOn = false;
            _healthbar.ChangeColor(1);
        }
        if (Healthlow == false)
        {
            ArmorSource.gameObject.SetActive(false);
            Fireobject.SetActive(false);
            _lowStageOn = false;
            _healthbar.ChangeColor(0);
        }
        else if (Healthlow && !_lowStageOn && !HealthVerylow)
        {
            // Reached when a heal lifts health from the alarm stage into the low band, where
            // _lowStageOn had been cleared, so the fire and armor sound come back.
            ArmorSource.gameObject.SetActive(true);
            Fireobject.SetActive(true);
            _lowStageOn = true;
            _healthbar.ChangeColor(1);
        }
        _lastHealTime = Time.time;
    }

    public IEnumerator DeathAnimPlayer()
    {
        if (_isDying)
        {
            yield break;
        }
        // Set before the first yield so TakeDamage, the bombs and a second call return at once.
        _isDying = true;
        // All warning effects are cleared here, so none are showing when Revive restores health.
        ArmorSource.gameObject.SetActive(false);
        Fireobject.SetActive(false);
        _lowStageOn = false;
        Alarmsource.gameObject.SetActive(false);
        FullFireobject.SetActive(false);
        ExplosionObject.SetActive(true);
        yield return new WaitForSeconds(1.25f);
        ExplosionObject2.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _alarmStageOn = false;
        Shop.ShowReviveWindow();
        yield return null;
    }

    public void Die()
    {
        Destroy(gameObject);
    }

    public void Revive()
    {
        // Goes through the Health setter, so with extra health the ship returns at double
        // MaxHealth; _isDying is cleared only after health is restored.
        Health = MaxHealth;
        _isDying = false;
        ExplosionObject.SetActive(false);
        ExplosionObject2.SetActive(false);
        _healthbar.ChangeColor(0);

        // About 180 frames of shield with 30-frame fades, as traced in BecomeInvincible.
        StartCoroutine(BecomeInvincible(180, 30));
    }

    #endregion

    #region Bombs

    /// <summary>
    /// Called to activite artegact bomb, that every ship has;
    /// </summary>
    /// <returns>TRUE - for successful activation. FALSE - if cooldown period or other restrictions are on</returns>
    public bool ActivateFreeBomb()
    {
        if (_isDying)
        {
            return false;
        }
        // Blocked during the cooldown and while any message box, dialog, pause menu or bomb shop
        // is open; Awake backdates the last use so this passes at the start.
        if ((Time.time - _freeBombLastUse < _freeBombCd) ||
            MessageBox.Count > 0 ||
            _dialogs.Shown ||
            _PauseMenu.IsShown ||
            GameplayBombsShop.Instance.IsShown)
        {
            return false;
        }
        // Null until LoadFreeBomb finishes, so a bomb pressed right after Start fails.
        if (_freeBombGameObject == null)
        {
            return false;
        }
        SoundManager.PlaySFX("RegularBomb");
        // Spawned 0.1 in front of the ship on z and then parented to it, so the blast follows the
        // ship.
        GameObject freeBombInstance = ObjectsCache.SharedObjectsCache.GetGameObject(_freeBombGameObject,
            _cachedTransform.position + new Vector3(0, 0, -0.1f));
        if (freeBombInstance == null)
        {
            return false;
        }
        freeBombInstance.transform.parent = _cachedTransform;
        BoomScript lastInstantiatedBombScript = freeBombInstance.GetComponent<BoomScript>();
        if (lastInstantiatedBombScript != null)
        {
            // The shield lasts the bomb's frames plus 40, fading in and out over 40 frames; when
            // it ends, BecomeInvincible switches off the emission enabled below.
            StartCoroutine(BecomeInvincible(lastInstantiatedBombScript.BoomFrames + 40, 40));
        }

        // Stored as Time.time in seconds, matching the unit of _freeBombCd.
        _freeBombLastUse = Time.time;
        PlayerBombEmitter.enableEmission = true;
        return true;
    }

    /// <summary>
    /// Called to activate paid bomb if any are avaialble
    /// </summary>
    /// <returns>TRUE - for successful activation. FALSE - if cooldown period or other restrictions are on</returns>
    public bool ActivatePaidBomb()
    {
        if (_isDying)
        {
            return false;
        }
		//Bomb Shop
        if ((PlayerInfoBuffer.Level != -1 && UserController.NetworkModel.Bombs < 1) && !(MessageBox.Count > 0 || _dialogs.Shown || _PauseMenu.IsShown) && PaidBombAllowUse)
        {
            // Reached only outside the tutorial with no bombs left, no overlay open and no server
            // call pending; the shop opens instead of a bomb.
            GameplayBombsShop.Instance.Show();
            return false;
        }
        // In the tutorial the local _tutorialPaidBomb count is checked instead of the network
        // count; PaidBombAllowUse is false while a previous spend still waits for the server.
        if ((Time.time - PaidBombLastUse < PaidBombCooldown) ||
            MessageBox.Count > 0 ||
            _dialogs.Shown ||
            (PlayerInfoBuffer.Level != -1 && UserController.NetworkModel.Bombs <= 0) ||
            (PlayerInfoBuffer.Level == -1 && (_tutorialPaidBomb <= 0) ||
            (!PaidBombAllowUse)))
        {
            return false;
        }

        if (_paidBombGameObject == null)
        {
            return false;
        }
        SoundManager.PlaySFX("StarmatterBomb");
        GameObject paidBombInstance = ObjectsCache.SharedObjectsCache.GetGameObject(_paidBombGameObject,
            _cachedTransform.position + new Vector3(0, 0, -0.1f));
        if (paidBombInstance == null)
        {
            return false;
        }

        // Cleared before the network call so a second press cannot spend again until
        // SpendPremiumBomb's success callback sets it back; the tutorial sets it back at once.
        PaidBombAllowUse = false;
        // 480 frames of shield: 30 frames fading in, 420 held, 30 fading out.
        StartCoroutine(BecomeInvincible(480, 30));
        paidBombInstance.transform.parent = _cachedTransform;
        // The count drops locally before the server confirms, so SpendPremiumBobms refuses only a
        // negative count.
        if (PlayerInfoBuffer.Level != -1)
        {
            UserController.NetworkModel.Bombs--;
        }
        else
        {
            _tutorialPaidBomb--;
        }

        if (PlayerInfoBuffer.Level != -1)
        {
            SpendPremiumBomb();
        }
        else
        {
            PaidBombAllowUse = true;
        }

        _paidBombLastUse = Time.time;
        // Damage is applied later by PaidBombDamage, but the cooldown counts from now.
        StartCoroutine(PaidBombDamage());

        return true;
    }

    private void SpendPremiumBomb()
    {
        // Level time is truncated to whole seconds for the server, e.g. 12.9 becomes 12. Success
        // re-enables paid bombs, connection failures retry at once by calling this method again,
        // and InsufficientBombs shows nothing; for every error PaidBombAllowUse stays false.
        GameNetworkController.SpendPremiumBobms(PlayerInfoBuffer.Level, (int)_EnemySpawner.LevelTime, () => { PaidBombAllowUse = true; },
            error =>
            {
                switch (error)
                {
                    case "ConnectionFailed":
                    case "ConnectionTimeout":
                        SpendPremiumBomb();
                        break;
                    case "UserControllerNotInitialized":
                    case "UserNotFound":
                        MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => { Application.LoadLevel("LoginScene"); });
                        break;
                    case "WrongAPILevel":
                        MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                        break;
                    case "WrongGameID":
                        DialogBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton", "MessageBox_RestartButton", Application.Quit,
                            () => { Application.LoadLevel("LoginScene"); });
                        break;
                    case "InsufficientBombs":
                        break;
                    default:
                        MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                        break;
                }
            });
    }

    /// <summary>
    /// Called after several delay to perform destruction against alive enemies on first ane last update
    /// </summary>
    private IEnumerator PaidBombDamage()
    {
        // Two passes over the enemies, one after PaidBombDelay and one after PaidBombEnding, so
        // enemies spawned in between are hit as well.
        yield return new WaitForSeconds(PaidBombDelay);
        EnemyControl[] enemies = FindObjectsOfType<EnemyControl>();
        // Shuffled so the hits land in random order. The activeInHierarchy filter runs lazily, so
        // an enemy disabled earlier in the pass is skipped; with 5 active enemies one pass takes
        // about 0.5 seconds.
        enemies.Shuffle();
        foreach (EnemyControl enemy in enemies.Where(enemy => enemy.gameObject.activeInHierarchy))
        {
            yield return new WaitForSeconds(0.1f);
            enemy.TakePaidBombDamage();
        }
        yield return new WaitForSeconds(PaidBombEnding);

        enemies = FindObjectsOfType<EnemyControl>();
        enemies.Shuffle();
        foreach (EnemyControl enemy in enemies.Where(enemy => enemy.gameObject.activeInHierarchy))
        {
            yield return new WaitForSeconds(0.1f);
            enemy.TakePaidBombDamage();
        }
    }

    #endregion
    
    /// <summary>
    /// Local paid bomb count used when PlayerInfoBuffer.Level is -1, set from outside through
    /// TutorialPaidBomb.
    /// </summary>
    private int _tutorialPaidBomb;

    public int TutorialPaidBomb { get { return _tutorialPaidBomb; } set { _tutorialPaidBomb = value; } } 
    #region default unity events

    private void OnDestroy()
    {
        Instance = null;
    }

    private void Awake()
    {
        Instance = this;

        _cachedTransform = this.transform;

        MaxHealth = PlayerInfoBuffer.Hull.MaxHealth;
        _bombPrefabStr = PlayerInfoBuffer.Hull.BombPrefab;
        _freeBombCd = PlayerInfoBuffer.Hull.FreeBombCd;
        // Backdates the last use so the free bomb is ready at once; with Level -1 it is pushed 9
        // seconds later. Example: a cooldown of 30 at time 0 gives -21, so the bomb opens at 9
        // seconds.
        _freeBombLastUse = PlayerInfoBuffer.Level == -1
            ? Time.time - _freeBombCd + 9
            : Time.time - _freeBombCd;

        _healthbar = FindObjectOfType<HP>();
        _dialogs = FindObjectOfType<GameplayDialogController>();
        _tutorialDialogs = FindObjectOfType<GameplayTutorialDialogs>();
        PlayerBombEmitter.gameObject.SetActive(true);
        PlayerBombEmitter.enableEmission = false;
        // Runs for the ship's whole lifetime, resetting idle combos.
        StartCoroutine(ComboDegrade());

        // Uses the setter, so health may start at double MaxHealth.
        Health = MaxHealth;
        Score = 0;
        Coins = 0;

        // Counts copies of each weapon across the front and rear slots, so equal weapons yield one
        // instance with Count set; two equal front weapons and one equal rear weapon give Count 3.
        Dictionary<WeaponViewModel, int> weaponsDictionary = new Dictionary<WeaponViewModel, int>();

        foreach (WeaponViewModel weapon in PlayerInfoBuffer.Hull.EquippedFrontWeapons)
        {
            if (!weaponsDictionary.ContainsKey(weapon))
            {
                weaponsDictionary.Add(weapon, 1);
            }
            else
            {
                weaponsDictionary[weapon]++;
            }
        }

        foreach (WeaponViewModel weapon in PlayerInfoBuffer.Hull.EquippedRearWeapons)
        {
            if (!weaponsDictionary.ContainsKey(weapon))
            {
                weaponsDictionary.Add(weapon, 1);
            }
            else
            {
                weaponsDictionary[weapon]++;
            }
        }

        foreach (KeyValuePair<WeaponViewModel, int> kv in weaponsDictionary)
        {
            // A weapon whose prefab is missing under Prefabs/Weapons is skipped.
            GameObject weaponPrefab = Resources.Load<GameObject>(@"Prefabs/Weapons/" + kv.Key.Sprite);
            if (weaponPrefab != null)
            {
              
                // Values are written to the loaded prefab before Instantiate, so the new copy
                // starts with them.
                BaseWeaponControl weaponComponent = weaponPrefab.GetComponent<BaseWeaponControl>();
                if(weaponComponent != null)
                {
                   weaponComponent.Count = kv.Value;
                   weaponComponent.FireRate = kv.Key.Firerate;
                   weaponComponent.Damage = kv.Key.Damage;
                }
                GameObject instatiateWeapon = Instantiate(weaponPrefab);
                // Placed at the ship's origin as a child, so the weapon moves with the ship.
                instatiateWeapon.transform.parent = this.transform;
                instatiateWeapon.transform.localPosition = new Vector3(0, 0, 0);
                
            }
        }
    }

    #endregion

    #region Initial Load

    /// <summary>
    /// _invincibleCoroutinesCount lets overlapping calls share one shield. With (180, 30) the
    /// fade-in runs while the frame difference is 0 to 30, raising alpha by 1/30 each frame, the
    /// hold lasts 120 frames, and the fade-out mirrors the fade-in. A fade runs only if this
    /// coroutine is the only one active at that moment, and the last one to finish hides the shield
    /// and clears _isInvincible.
    /// </summary>
    private IEnumerator BecomeInvincible(int framesDuration, int translationFrames = 0)
    {
        _invincibleCoroutinesCount++;
        _isInvincible = true;
        ShieldGameObject.SetActive(true);
        int tempFrame = FrameCounter.Frame;

        tk2dSprite sprite = ShieldGameObject.GetComponent<tk2dSprite>();
        float alpha = 0;
        float speed = 0;
        if (translationFrames > 0)
        {
            speed = 1f / translationFrames;
        }
        if (translationFrames > 0 && _invincibleCoroutinesCount == 1 )
        {
            sprite.color = new Color(1, 1, 1, 0);
            while (FrameCounter.Frame - tempFrame <= translationFrames)
            {
                sprite.color = new Color(1, 1, 1, alpha <= 1 ? alpha : 1);
                alpha += speed;
                yield return null;
            }
            sprite.color = new Color(1, 1, 1, 1);
        }

        tempFrame = FrameCounter.Frame;
        // When framesDuration is under twice translationFrames the bound is negative and the hold
        // is skipped.
        while (FrameCounter.Frame - tempFrame < (framesDuration - translationFrames * 2f))
        {
            yield return null;
        }

        tempFrame = FrameCounter.Frame;
        alpha = 1;
        if (translationFrames > 0f && _invincibleCoroutinesCount == 1)
        {
            while (FrameCounter.Frame - tempFrame <= translationFrames)
            {
                sprite.color = new Color(1, 1, 1, alpha >= 0 ? alpha : 0);
                alpha -= speed;
                yield return null;
            }
        }
        _invincibleCoroutinesCount--;

        // Every finishing shield turns the bomb emitter off, even while other shields remain.
        PlayerBombEmitter.enableEmission = false;
        if (_invincibleCoroutinesCount != 0)
        {
            yield break;
        }
        ShieldGameObject.SetActive(false);
        _isInvincible = false;
    }

    private void Start()
    {
        _lastCollisionTime = Time.time;

        tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
        // The ship sprite comes from the collection named Ship_ plus the hull name.
        sprite.SetSprite(tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>("Ship_" + PlayerInfoBuffer.Hull.Name),
            "center");
        // The loads start in parallel, and each bomb activation returns false until its prefab
        // arrives.
        StartCoroutine(LoadFreeBomb());
        StartCoroutine(LoadPaidBomb());
        StartCoroutine(LoadBombMaterials());
    }

    private IEnumerator LoadFreeBomb()
    {
        ResourceRequest request = Resources.LoadAsync<GameObject>(@"Prefabs/Bombs/" + _bombPrefabStr);
        yield return request;
        _freeBombGameObject = request.asset as GameObject;
    }

    private IEnumerator LoadPaidBomb()
    {
        ResourceRequest request = Resources.LoadAsync<GameObject>(@"Prefabs/Bombs/" + PaidBombPrefabName);
        yield return request;
        _paidBombGameObject = request.asset as GameObject;
    }

    public IEnumerator LoadBombMaterials()
    {
        ResourceRequest materialRes = Resources.LoadAsync<Material>(@"Materials/Bombs/" + PlayerInfoBuffer.Hull.Name + "BombMat");
        PlayerBombEmitter.GetComponent<Renderer>().material = materialRes.asset as Material;
        // Hull names not listed keep the emitter's configured start size.
        switch (PlayerInfoBuffer.Hull.Name)
        {
            case "Deceiver":  
                PlayerBombEmitter.startSize = 7f;
                break;
            case "Enigma":  
                PlayerBombEmitter.startSize = 7f;
                break;
            case "FullFrontal": 
                PlayerBombEmitter.startSize = 8.5f;
                break;
            case "Hornet":  
                PlayerBombEmitter.startSize = 8.5f;
                break;
            case "Liberator":  
                PlayerBombEmitter.startSize = 7f;
                break;
            case "Pelican":  
                PlayerBombEmitter.startSize = 5.5f;
                break;
            case "Revenant":  
                PlayerBombEmitter.startSize = 6.5f;
                break;
            case "Solarius":  
                PlayerBombEmitter.startSize = 7.5f;
                break;
            case "Taurus":  
                PlayerBombEmitter.startSize = 8f;
                break;
            case "Thunderbolt":  
                PlayerBombEmitter.startSize = 8f;
                break;
            case "Warthog":  
                PlayerBombEmitter.startSize = 6f;
                break;
            case "Wasp":  
                PlayerBombEmitter.startSize = 6.5f;
                break;
        }
        yield return materialRes;
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Every 1.75 seconds it compares the counter with its value before the wait and resets it to 0
    /// if no hit arrived, so a combo needs a hit within each 1.75 second window.
    /// </summary>
    public IEnumerator ComboDegrade()
    {
        while (true)
        {
            int tempCombo = _comboCounter;
            yield return new WaitForSeconds(1.75f);
            if (tempCombo == _comboCounter)
            {
                _comboCounter = 0;
            }
        }
    }
    #endregion

    public void ShakeScreen(float length, float deltaTime, float deltaCoord)
    {
    }

    /// <summary>
    /// LevelTime serves as the clock. Each time more than delta has passed, the camera body moves
    /// to a random offset within plus or minus deltaCoord, and once length has elapsed the camera
    /// is put back and stopped.
    /// </summary>
    private IEnumerator ShakeScreenCameraEnumerator(float length, float delta, float deltaCoord)
    {
        float startTime = _EnemySpawner.LevelTime;
        float lastShake = _EnemySpawner.LevelTime;
        while (_EnemySpawner.LevelTime - startTime <= length)
        {
            while (_EnemySpawner.LevelTime - lastShake <= delta)
            {
                yield return null;
            }
            MainCameraRigidbody2D.MovePosition(new Vector2(Random.Range(-deltaCoord, deltaCoord),
                Random.Range(-deltaCoord, deltaCoord)));
            lastShake = _EnemySpawner.LevelTime;
        }
        MainCameraRigidbody2D.position = new Vector3(0, 0, -10);
        MainCameraRigidbody2D.velocity = Vector2.zero;
        Debug.Log("shakescreen ended");
    }

    /// <summary>
    /// Static so retry windows can call it again with the same values. Connection failures offer a
    /// retry, while account and game errors either restart at the login scene or quit.
    /// </summary>
    public static void CompleteGame(bool result, int coins, int score, float time, string weapons, Action onComplete)
    {
        GameNetworkController.CompleteGame(result, coins, score, time, weapons, onComplete, error =>
        {
            switch (error)
            {
                case "ConnectionFailed":
                    MessageBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_RetryButton", () => { CompleteGame(result, coins, score, time, weapons, onComplete); });
                    break;

                case "ConnectionTimeout":
                    MessageBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_RetryButton", () => { CompleteGame(result, coins, score, time, weapons, onComplete); });
                    break;

                case "UserControllerNotInitialized":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => { Application.LoadLevel("LoginScene"); });
                    break;

                case "WrongAPILevel":
                    MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                    break;

                case "UserNotFound":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => { Application.LoadLevel("LoginScene"); });
                    break;

                case "WrongGameID":
                    MessageBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton", Application.Quit);
                    break;

                default:
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                    break;
            }
        });
    }
}
