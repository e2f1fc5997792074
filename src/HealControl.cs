/*
 * Drives a healing pickup. It either falls downward at Speed or, when the coin magnet is on
 * outside level -1, is pulled toward the player ship each frame. Touching the player heals by Heal
 * and plays a heal sound. Any trigger contact hands the object back to the shared cache.
 */
using UnityEngine;

public class HealControl : MonoBehaviour
{
    [SerializeField] public float Speed = 5.0f;
    public int Heal;
    Rigidbody2D _cachedRigidbody2D;
    Rigidbody2D _playerShipRigidbody2D;
    PlayerControl _player;

    void Awake()
    {
        _cachedRigidbody2D = GetComponent<Rigidbody2D>();
        _player = FindObjectOfType<PlayerControl>();
        _playerShipRigidbody2D = _player.GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        // Velocity is also set in OnEnable so a pickup re-enabled from the cache falls again. With
        // the magnet on, no velocity is set here.
        if (!UserController.NetworkModel.CoinMagnet)
        {
            _cachedRigidbody2D.velocity = -Vector2.up * Speed;
        }
    }

    void OnEnable()
    {
        if (!UserController.NetworkModel.CoinMagnet)
        {
            _cachedRigidbody2D.velocity = -Vector2.up * Speed;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll != null && coll.gameObject.GetComponent(typeof(IPlayerShip)) != null)
        {
            GameplaySoundManager.MiscSound(SoundManager.LoadFromGroup("Heal").name);
            _player.ReceiveHealing(Heal);
        }
        // Disabled on every trigger contact, not only contact with the player.
        ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
    }

    void Update()
    {
        if (PlayerInfoBuffer.Level != -1 && UserController.NetworkModel.CoinMagnet)
        {
            // Steps Speed units per second straight toward the ship. For example, Speed 5 at 60
            // frames per second moves about 0.083 units per frame.
            Vector2 direction = (_playerShipRigidbody2D.position - _cachedRigidbody2D.position).normalized;
            _cachedRigidbody2D.MovePosition(_cachedRigidbody2D.position + direction * Speed * Time.deltaTime);
        }
    }
}
