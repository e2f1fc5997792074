// Stand-in for the BulletML plug-in (Pixelnest): no pattern interpreter. An enabled source fires its bank's
// first bullet prefab straight along its facing (transform.up) every Interval seconds, moved through the
// bullet's Rigidbody2D; bullets it fired that are inactive again are fired anew.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pixelnest.BulletML
{
    [Serializable]
    public class BulletBankEntry
    {
        public string name;
        public GameObject prefab;
    }

    public class BulletBank : UnityEngine.Object
    {
        public List<BulletBankEntry> bullets = new List<BulletBankEntry>();
    }

    public class BulletSourceScript : MonoBehaviour
    {
        // The pattern is kept but not interpreted.
        public TextAsset xmlFile;
        public BulletBank bank;
        public float Interval = 0.25f;
        public float Speed = 20f;
        float _wait;
        readonly List<GameObject> _fired = new List<GameObject>();

        void Update()
        {
            _wait -= Time.deltaTime;
            if (_wait > 0 || bank == null || bank.bullets.Count == 0) return;
            _wait = Interval;
            GameObject bullet = _fired.Find(b => b != null && !b.activeSelf);
            if (bullet == null)
            {
                bullet = (GameObject)Instantiate(bank.bullets[0].prefab, transform.position, transform.rotation);
                _fired.Add(bullet);
            }
            else
            {
                bullet.transform.parent = null;
                bullet.transform.position = transform.position;
                bullet.transform.rotation = transform.rotation;
                bullet.SetActive(true);
            }
            Vector2 velocity = transform.up * Speed;
            var script = bullet.GetComponent<RigidbodyBulletScript>();
            if (script != null) script.Launch(velocity);
            var body = bullet.GetComponent<Rigidbody2D>();
            if (body != null) body.velocity = velocity;
        }
    }

    // A bullet moved through its Rigidbody2D while _canMove is set; Lifetime seconds after its launch it
    // is deactivated, as a bullet that leaves the screen is.
    public class RigidbodyBulletScript : MonoBehaviour
    {
        public float Lifetime = 10f;
        Vector2 _velocity;
        protected Rigidbody2D _cachedRigidbody;
        protected bool _canMove = true;
        float _age;

        protected virtual void Awake()
        {
            _cachedRigidbody = GetComponent<Rigidbody2D>();
        }

        protected virtual void FixedUpdate()
        {
            if (_canMove) _cachedRigidbody.velocity = _velocity;
            _age += Time.fixedDeltaTime;
            if (_age > Lifetime) gameObject.SetActive(false);
        }

        public void Launch(Vector2 velocity)
        {
            _velocity = velocity;
            _age = 0;
        }

        protected virtual void OnTriggerEnter2D(Collider2D coll)
        {
        }
    }
}
