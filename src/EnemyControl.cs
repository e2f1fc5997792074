/*
 * Tracks one enemy's health, takes damage from bullets, bombs and collisions, and turns the first
 * drop to zero health into a death sequence. Each damage path lowers Health and then calls Die,
 * guarded by _alreadyDead. Die pays score, drops coins and maybe a heal pickup, and reports to
 * EnemyGroupMonitor. It then either hands off to a parent BossController or runs the
 * DeathAnimation coroutine. Start and OnEnable both call Reset, which restores health, visuals,
 * weapons and fumes so the object starts fresh each time it is enabled. Awake must run first,
 * because Reset uses the cached transform, renderer and collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyControl : MonoBehaviour, IEnemy {
	public float MaxHealth;
	public bool IsBoss;

	public float ShrinkTime = 0.5f;

	// Resistance
	public DamageResist Resists;
	public event System.Action OnDeath;

	// Other objects
	public GameObject[] Fumes;

	private float _health;

	private float _lastCollisionTime;

	private Transform _cachedTransform;
	private Renderer _cachedRenderer;
	private Collider2D _cachedCollider2D;
	private tk2dSprite _sprite;
	private Material _startMaterial;

	public int ScorePoints;

	private bool _alreadyDead = false;

	private GameObject _fireGameObject;
	private PlayerControl _playerControl;
	private HP _hpcontrol;

	public GameObject CoinPrefab;
	public GameObject BigCoinPrefab;
	public GameObject Healobject;
	public int CoinsQuantity;
	public int BigCoinsQuantity;
	public int HealChance;
	public GameObject FirstExplosionObject;
	public GameObject SecondExplosionObject;
	public GameObject FireObject;
	public float Deathfalldelay = 0.25f;

	public Material HitMaterialRed;
	public Material HitMaterialOrange;
	public Material HitMaterialYellow;
	public float DelayTime;

	private bool _blinking = false;

	public float _collisionDamage;

	/// <summary>
	/// -1 means no group, and EnemyGroupMonitor ignores that id.
	/// </summary>
	private int _groupId = -1;
	public float CollisionDamage { 
		get { return _collisionDamage; }
		set { _collisionDamage = value; }
	}
	/// <summary>
	/// Health is capped only at the top, so it can go below zero and this still reads true.
	/// </summary>
	public bool Dead { get { return this.Health <= 0.0f; } }

	public int GroupId {
		get { return _groupId; }
		// Every assignment counts a spawn for the new id, so setting the same id twice counts it
		// twice. Die sets -1 after reporting the death, and the monitor ignores -1.
		set {
			_groupId = value;
			EnemyGroupMonitor.OnSpawn(_groupId);
		}
	}

	// Use this for initialization
	private void Awake () { 
		_cachedTransform = transform;
		_cachedRenderer = GetComponent<Renderer>();
		_cachedCollider2D = GetComponent<Collider2D>();
		_sprite = GetComponent<tk2dSprite>();
		// Captured before any blink so that Blink and Reset can put the normal look back.
		_startMaterial = GetComponent<Renderer>().material;
		_playerControl = FindObjectOfType<PlayerControl>();
		// The fire effect is made once and parented to the enemy. Reset hides it until
		// DeathAnimation shows it.
		if (FireObject != null) {
			_fireGameObject = (GameObject) Instantiate(FireObject, _cachedTransform.position,
				_cachedTransform.rotation);
			_fireGameObject.transform.parent = _cachedTransform;
		}
		// A boss hands itself to the HP object as BossRef and activates the three boss bar
		// objects.
		if (IsBoss) {
			_hpcontrol = FindObjectOfType<HP>();
			_hpcontrol.BossRef = this;
			_hpcontrol.BossHealthBar.gameObject.SetActive(true);
			_hpcontrol.BossHealthBack.gameObject.SetActive(true);
			_hpcontrol.BossBorderSprite.gameObject.SetActive(true);
			_hpcontrol.BossHealthBack.color = new Color(0.4f,0.4f,0.4f);
		}
	}

	/// <summary>
	/// An enemy under a BossController parent, or one marked IsBoss, loses an eighth of its current
	/// health. Any other enemy takes its full health and dies. For example, a boss at 800 loses
	/// 100, while a regular enemy at 40 takes 40. Passing the same value as maxdamage makes the
	/// blink ratio 1, which is red.
	/// </summary>
	public void TakePaidBombDamage()
	{
		if (_cachedTransform.parent != null) {
			BossController bossController = _cachedTransform.parent.GetComponent<BossController>();
			if (bossController != null) {
				TakeDamage((Health/8.0f), (Health/8.0f));
				return;
			}
		}
		TakeDamage((IsBoss) ? (Health/8.0f) : (Health), (IsBoss) ? (Health/8.0f) : (Health));
	}
	
	private void Die() {
		_playerControl.ComboPlus();
		BossDeath bossDeath = GetComponent<BossDeath>();
		var playerControl = FindObjectOfType<PlayerControl>();
		var pLevel = PlayerInfoBuffer.Level;
		int coef = 1;
		// Level below 3 gives 1, 3 to 6 gives 10, 7 to 9 gives 100, and 10 or more gives 1500.
		coef = (pLevel < 3) ? 1 : ((pLevel < 7) ? 10 : ((pLevel < 10) ? 100 : 1500));
		// Example: 100 ScorePoints with ComboCounter 10 at level 5 gives 100 × (0.4 + 0.2) × 10 =
		// 600. ComboPlus runs before this, so any change it makes to the counter is included.
		playerControl.Score += (int)(ScorePoints * (0.4f + _playerControl.ComboCounter / 50.0f) * coef);

		// Level -1 gets no coins and no heal drop. Small coins land within 0.5 units and big ones
		// within 1 unit, at a random angle, with z offset 0.5.
		if (CoinPrefab != null)
			if (PlayerInfoBuffer.Level != -1)
			{
				for (var i = 0; i < CoinsQuantity; i++)
				{
					var angle = Random.Range(0f, Mathf.PI*2);
					var len = Random.Range(0f, 0.5f);

					var coinDisp = new Vector3(len * Mathf.Cos(angle), len * Mathf.Sin(angle), 0.5f);
					ObjectsCache.SharedObjectsCache.GetGameObject(CoinPrefab, _cachedTransform.position + coinDisp);
				}
			}
		
		if (BigCoinPrefab != null)
			if (PlayerInfoBuffer.Level != -1)
			{
				for (var i = 0; i < BigCoinsQuantity; i++)
				{
					var angle = Random.Range(0f, Mathf.PI*2);
					var len = Random.Range(0f, 1f);

					var coinDisp = new Vector3(len * Mathf.Cos(angle), len * Mathf.Sin(angle), 0.5f);
					ObjectsCache.SharedObjectsCache.GetGameObject(BigCoinPrefab, _cachedTransform.position + coinDisp);
				}
			}

		// The integer Random.Range excludes its upper bound, so HealChance 4 draws 0 to 3, a
		// one-in-four drop. HealChance 0 would return 0 and is ruled out by the second test.
		int Chance = Random.Range(0, HealChance);
		if ((Chance == 0) && (HealChance != 0))
			if (PlayerInfoBuffer.Level != -1)
			{
			var angle = Random.Range(0f, Mathf.PI*2);
			var len = Random.Range(0f, 1f);
				var hplusdisp = new Vector3(len * Mathf.Cos(angle), len * Mathf.Sin(angle), 0);
			ObjectsCache.SharedObjectsCache.GetGameObject(Healobject, _cachedTransform.position + hplusdisp);
			}

		// The death is reported before GroupId is cleared. Setting -1 also calls OnSpawn(-1),
		// which does nothing.
		EnemyGroupMonitor.OnDeath(GroupId);
		GroupId = -1;

		if (OnDeath != null)
			OnDeath();

		// An enemy under a BossController is one phase of that boss. It finishes the phase, plays
		// the second explosion and returns without the shrink animation, so Die does not disable
		// it.
		if (_cachedTransform.parent != null) {
			BossController bossController = _cachedTransform.parent.GetComponent<BossController>();
			if (bossController != null)
			{
				bossController.FinishPhase();
				if (SecondExplosionObject != null)
				{
					ObjectsCache.SharedObjectsCache.GetGameObject(SecondExplosionObject, _cachedTransform.position);
				}
				return;
			}
		} 

		if (IsBoss) {
			if (bossDeath != null)
			{
				bossDeath.DeathAnimationStarted(gameObject);
			}			
		}
		// The callback acts only for a boss: BossDeath if present, otherwise the main menu for
		// level -1, otherwise the win window.
		StartCoroutine(DeathAnimation(ShrinkTime, DelayTime, () =>{
			if (!IsBoss)
			{
				return;
			}
			if (bossDeath != null)
			{
				bossDeath.DeathAnimationFinished();
			}
			else if (PlayerInfoBuffer.Level == -1)
			{
				Application.LoadLevel("MainMenu");
			}
			else
			{
				Shop.ShowWinWindow();
			}
		}));
	}
	
	public void Heal(float health) {
		if (Health + health <= MaxHealth) {
			Health += health;
		} else {
			Health = MaxHealth;
		}
	}

	public void TakeCollisionDamage(float collisionDamage)
	{
		// Damage applies at most once per 0.5 s, so the per-frame OnCollisionStay2D calls cannot
		// drain health every frame. Reset restarts this timer, so a freshly enabled enemy ignores
		// collisions for half a second.
		if (Time.time - _lastCollisionTime >= 0.5f) {
			Health -= collisionDamage;
			_lastCollisionTime = Time.time;
			if (Dead)
			{
				if (_alreadyDead)
				{
					return;
				}
				_alreadyDead = true;
				Die();
			}
		}
	}

	public float Health {
		get { return _health; }
		private set { _health = value <= MaxHealth ? value : MaxHealth; }
	}

	private void OnEnable() {
		Reset();
	}

	/// <summary>
	/// Both sides take the same CollisionDamage, so a collision hurts the player and this enemy
	/// alike.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D coll) {
		if (coll != null)
		{
			var player = coll.gameObject.GetComponent(typeof(IPlayerShip)) as IPlayerShip;
			if (player != null)
			{
				player.TakeCollisionDamage(CollisionDamage);
				this.TakeCollisionDamage(CollisionDamage);
			}
		}
	}

	private void OnCollisionStay2D(Collision2D coll)
	{
		var player = coll.gameObject.GetComponent(typeof(IPlayerShip)) as IPlayerShip;
		if (player != null)
		{
			player.TakeCollisionDamage(CollisionDamage);
			this.TakeCollisionDamage(CollisionDamage);
		}
	}

	private void Start() {
		Reset();
	}

	private void Reset() {
		Health = MaxHealth;
		_alreadyDead = false;
		_blinking = false;
		_lastCollisionTime = Time.time;
		// Undoes the shrink applied by DeathAnimation.
		_cachedTransform.localScale = new Vector3(1, 1, 1);
		_cachedRenderer.enabled = true;
		GetComponent<Renderer>().material = _startMaterial;
		foreach (var weapon in gameObject.GetComponentsInChildren<BaseEnemyWeaponControl>())
		{
			weapon.FireEnabled = true;
		}
		// Fumes and each of its entries must be non-null, or this loop throws.
		foreach (var fume in Fumes)
			{
				fume.SetActive(true);
			}
		_cachedCollider2D.enabled = true;
		if (_fireGameObject != null)
		{
			_fireGameObject.SetActive(false);
		}
	}

	public bool TakeDamage(BulletDamage damage) {
		// Each damage type is scaled by its resist factor, and the unscaled sum becomes maxdamage,
		// so the blink colour shows the share that got through. For example, 10 kinetic at
		// KineticResist 0.3 deals 3 of 10, a ratio of 0.3, which is orange.
		return this.TakeDamage(damage.Kinetic  * Resists.KineticResist
			+ damage.Blast    * Resists.BlastResist
			+ damage.Thermal  * Resists.ThermalResist
			+ damage.EMP      * Resists.EMPResist,
			damage.Kinetic + damage.Blast + damage.Thermal + damage.EMP);
	}

	/// <summary>
	/// Returns true when the enemy is dead after the hit, including hits on an enemy already dead.
	/// Die runs once per Reset. A maxdamage of 0 gives an infinite or NaN ratio.
	/// </summary>
	public bool TakeDamage(float damage, float maxdamage) {
		Health -= damage;                            
		var blink = damage / maxdamage;
		StartCoroutine(Blink(blink));
		if (Dead) {
			if (_alreadyDead) {
				return true;
			}
			_alreadyDead = true;
			Die();
			return true;
		}
		return false;
	}

	private IEnumerator DeathAnimation(float shrinkTime, float deathDelayTime, System.Action onComplete = null) {
		var scale = 1.0f;
		// Scale falls from 1 to 0.5 over shrinkTime seconds, so ShrinkTime 0.5 gives a speed of 1
		// per second.
		var speed = 0.5f / shrinkTime;

		foreach (var weapon in gameObject.GetComponentsInChildren<BaseEnemyWeaponControl>())
		{
			weapon.FireEnabled = false;
		}
		if (_fireGameObject != null) {
			_fireGameObject.SetActive(true);
			_fireGameObject.transform.localScale = new Vector3(1, 1, 1);
		}
		if (FirstExplosionObject != null)
		{
			ObjectsCache.SharedObjectsCache.GetGameObject(FirstExplosionObject, _cachedTransform.position + new Vector3(0, 0, -0.1f));
		}
		// The collider is switched off before shrinking, so the wreck neither takes nor deals
		// collision damage.
		_cachedCollider2D.enabled = false;
		while (scale > 0.5f) {
			scale -= speed * Time.deltaTime;
			// The body is drawn at 0.75 of scale, ending near 0.375, while the fire uses scale
			// directly.
			_cachedTransform.localScale = new Vector3(scale * 0.75f, scale * 0.75f, scale * 0.75f);
			if (_fireGameObject != null)
			{
				_fireGameObject.transform.localScale = new Vector3(scale, scale, scale);
			}
			yield return null;
		}
		if (_fireGameObject != null)
		{
			_fireGameObject.SetActive(false);
		}
		if (SecondExplosionObject != null)
		{
			ObjectsCache.SharedObjectsCache.GetGameObject(SecondExplosionObject, _cachedTransform.position + new Vector3(0, 0, -0.1f));
		}
		// Zeroing the speed coefficients stops the walker moving the wreck. This line requires an
		// EnemySplineWalker on the object.
		gameObject.GetComponent<EnemySplineWalker>().ZeroSplines();
		yield return new WaitForSeconds(Deathfalldelay);
		_cachedRenderer.enabled = false;
		foreach (var fume in Fumes)
		{
			fume.SetActive(false);
		}
		yield return new WaitForSeconds(deathDelayTime);
		// A boss adds 7 more seconds here, with the dialog flag and the level end, before the
		// callback runs.
		if (IsBoss)  {
			_playerControl.ArmorSource.gameObject.SetActive(false);
			_playerControl.Alarmsource.gameObject.SetActive(false);
			SoundManager.PlaySFX("IncomingTransmission");
			FindObjectOfType<GameplayDialogController>().BossOver = true;
			yield return new WaitForSeconds(1);
			FindObjectOfType<PlayerMovementController>().EndLevel();
			yield return new WaitForSeconds(6);
		}
		if (onComplete != null) {
			onComplete();
		}
		// The object is disabled last, after the callback.
		ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
	}

	private IEnumerator Blink(float ratio) {
		// All three hit materials must be assigned, or no blink happens.
		if ((!HitMaterialRed) || (!HitMaterialOrange) || (!HitMaterialYellow))
		{
			yield break;
		}

		// Only one blink runs at a time, and hits during a blink start none.
		if (_blinking) {
			yield break;
		}
		_blinking = true;

		// A ratio above 0.5 gives red, above 0.25 orange, otherwise yellow. The colour shows for
		// 0.1 s, then 0.01 s more passes before another blink may start.
		GetComponent<Renderer>().material = ratio > 0.5f ? HitMaterialRed : (ratio > 0.25f ? HitMaterialOrange : HitMaterialYellow);
		yield return new WaitForSeconds(0.1f);
		GetComponent<Renderer>().material = _startMaterial;
		yield return new WaitForSeconds(0.01f);
		_blinking = false;
	}
}
