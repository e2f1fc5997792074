/*
 * Fires one bullet from each of four child points, "RedLaser1" to "RedLaser4", at a fixed
 * interval, with the first volley half an interval after start.
 */
using System.Collections.Generic;
using UnityEngine;

public class PirateBuccaneerEnemyControl : MonoBehaviour
{
	public GameObject BulletPrefab;
	public float Firerate;
	
	private float _time;

    private Transform _redlaser1;
    private Transform _redlaser2;
    private Transform _redlaser3;
    private Transform _redlaser4;

	void Start ()
	{
		_time = Time.time - Firerate / 2;
        _redlaser1 = transform.FindChild("RedLaser1").transform;
        _redlaser2 = transform.FindChild("RedLaser2").transform;
        _redlaser3 = transform.FindChild("RedLaser3").transform;
        _redlaser4 = transform.FindChild("RedLaser4").transform;
	}
	
	void Update () 
	{
        if (Time.time - _time < Firerate) return;
		
        // Puts the four muzzle points in a list so that one loop spawns a pooled bullet at each of
        // them per volley.
        var lasers = new List<Transform> { _redlaser1, _redlaser2, _redlaser3, _redlaser4 };

        foreach (var laser in lasers)
            ObjectsCache.SharedObjectsCache.GetGameObject(BulletPrefab, laser.transform.position);

        // Restarts the timer only after all four bullets have been spawned.
        _time = Time.time;
	}
}
