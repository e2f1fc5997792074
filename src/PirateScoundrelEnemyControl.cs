/*
 * Enemy turret that spawns a pooled bullet at each of its two child laser points every Firerate
 * seconds.
 */
using UnityEngine;

public class PirateScoundrelEnemyControl : MonoBehaviour
{
	//Bullet Setting
	public GameObject BulletPrefab;	
	public float Firerate;
	
	//Private Vars
	private float _time;
	private Transform _redlaser1;
	private Transform _redlaser2;

	void Start ()
	{
		// Backdating by half an interval fires the first pair half a Firerate after Start. For
		// example, Firerate 2 gives a first shot after 1 second.
		_time = Time.time - Firerate/2;
		
		_redlaser1 = transform.FindChild("RedLaser1").transform;
		_redlaser2 = transform.FindChild("RedLaser2").transform;
	}
	
	void Update ()
	{
		if (Time.time - _time >= Firerate)
		{
            ObjectsCache.SharedObjectsCache.GetGameObject(BulletPrefab, _redlaser1.position);
            
			ObjectsCache.SharedObjectsCache.GetGameObject(BulletPrefab, _redlaser2.position);

			_time = Time.time;
		}
	}
}
