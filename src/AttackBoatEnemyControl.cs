/*
 * Spawns two bullets at a fixed interval from the child points "Yellowshot1" and "Yellowshot2",
 * taking them from the shared ObjectsCache; the timer restarts at each volley.
 */
using UnityEngine;

public class AttackBoatEnemyControl : MonoBehaviour
{
	public GameObject BulletPrefab;
	public float Firerate;
	
	private float _time;
    
    private Transform _yellowshot1;
    private Transform _yellowshot2;

	void Start ()
	{
		// Sets the timer half an interval back, so the first volley comes half a period after
		// spawn; with Firerate 2 and a spawn at t=10, _time is 9 and the first shot fires at t=11.
		_time = Time.time - Firerate / 2;
        _yellowshot1 = transform.FindChild("Yellowshot1").transform;
        _yellowshot2 = transform.FindChild("Yellowshot2").transform;
	}
	
	void Update ()
	{
        if (Time.time - _time < Firerate) return;

        ObjectsCache.SharedObjectsCache.GetGameObject(BulletPrefab, _yellowshot1.position);
        ObjectsCache.SharedObjectsCache.GetGameObject(BulletPrefab, _yellowshot2.position);     
        _time = Time.time;
	}
}
