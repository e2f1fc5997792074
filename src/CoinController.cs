/*
 * Falling coin pickup. It drifts down at Speed, or, when the coin magnet is on outside level -1,
 * it homes on the player ship at MagnetSpeed. Touching the player adds Worth, scaled by a level
 * multiplier, to the player's coins, and any trigger contact returns the coin to the ObjectsCache.
 */
using UnityEngine;

public class CoinController : MonoBehaviour
{   
    [SerializeField]
    public float Speed = 5.0f;
    public int Worth;
    public float MagnetSpeed;
    
    private Rigidbody2D _cachedRigidbody2D;
    private Rigidbody2D _playerShipRigidbody2D;
    private PlayerControl _player;
    
    private void Awake()
    {
        _cachedRigidbody2D = GetComponent<Rigidbody2D>();
		_player = FindObjectOfType<PlayerControl>();
		_playerShipRigidbody2D = _player.GetComponent<Rigidbody2D>();
    }
	
    private void Start()
    {
		// With the magnet active outside level -1, no fall velocity is set; Update moves the coin
		// toward the player instead.
		if(PlayerInfoBuffer.Level == -1 || !UserController.NetworkModel.CoinMagnet)
        _cachedRigidbody2D.velocity = -Vector2.up * Speed;
    }
	
    private void OnEnable()
    {
		if(PlayerInfoBuffer.Level == -1 || !UserController.NetworkModel.CoinMagnet)
        _cachedRigidbody2D.velocity = -Vector2.up * Speed;
    }
	
    private void OnTriggerEnter2D(Collider2D coll)
    {
        int level = PlayerInfoBuffer.Level;
        // The multiplier is 1 below level 3, 3 for levels 3 to 6, 6 for levels 7 to 9 and 24 from
        // level 10 up; e.g. Worth 5 at level 8 adds 30.
        int cmult = (level < 3) ? 1 : ((level < 7) ? 3 : ((level < 10) ? 6 : 24));
        if (coll != null && coll.gameObject.GetComponent(typeof(IPlayerShip)) != null)
        {
			GameplaySoundManager.MiscSound(SoundManager.LoadFromGroup("Coin").name);
            _player.Coins += Worth * cmult;
        }
        // This runs for every trigger, so the coin is pooled even when the other collider is not
        // the player.
        ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
    }

	private void Update()
	{
		
		if(PlayerInfoBuffer.Level != -1 && UserController.NetworkModel.CoinMagnet) {
			var diffVector = (_playerShipRigidbody2D.position - _cachedRigidbody2D.position).normalized;
			_cachedRigidbody2D.MovePosition(_cachedRigidbody2D.position + diffVector * MagnetSpeed * Time.deltaTime);
		}
	}
}
