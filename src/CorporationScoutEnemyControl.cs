/*
 * Fires a pair of pooled projectiles from the child points "Missile1" and "Missile2" at a fixed
 * interval. The first volley comes half an interval after start, and the timer restarts at the
 * current time after each volley.
 */
using UnityEngine;

public class CorporationScoutEnemyControl : MonoBehaviour
{
	public GameObject BulletPrefab;
	public float Firerate;
	
	private float _time;

    private Transform _missile1;
    private Transform _missile2;

	void Start ()
	{
		_time = Time.time - Firerate / 2;
        _missile1 = transform.FindChild("Missile1").transform;
        _missile2 = transform.FindChild("Missile2").transform;
	}
	
	void Update ()
	{
        if (Time.time - _time < Firerate) return;

        ObjectsCache.SharedObjectsCache.GetGameObject(BulletPrefab, _missile1.position);
        ObjectsCache.SharedObjectsCache.GetGameObject(BulletPrefab, _missile2.position);     
		_time = Time.time;
	}
}
