/*
 * Runs two independent weapons, yellow shots and missiles, each with its own interval and timer.
 * Each weapon fires a pair from two named child points, taking the projectiles from the shared
 * ObjectsCache. Both timers are set half an interval back, so the first volley of each weapon
 * comes half its own period after spawn.
 */
using UnityEngine;

public class CorporationGunshipEnemyControl : MonoBehaviour
{
	public GameObject YellowShot;
	public GameObject Missile;
	
	public float YsFirerate;
	public float MsFirerate;
	
	private float _ystime;
	private float _mstime;
	
    private Transform _yellowshot1;
    private Transform _yellowshot2;
    private Transform _missile1;
    private Transform _missile2;

	
	void Start ()
	{
		// With YsFirerate 1 and MsFirerate 4 at spawn time t=0, the first yellow pair fires at
		// t=0.5 and the first missile pair at t=2.
		_ystime = Time.time - YsFirerate / 2;
		_mstime = Time.time - MsFirerate / 2;
        _yellowshot1 = transform.FindChild("Yellowshot1").transform;
        _yellowshot2 = transform.FindChild("Yellowshot2").transform;
	    _missile1 = transform.FindChild("Missile1").transform;
	    _missile2 = transform.FindChild("Missile2").transform;
	}
	
	void Update ()
	{
		// The timer restarts at the current time, not at the scheduled time, so each interval can
		// run up to one frame long.
		if (Time.time - _ystime >= YsFirerate)
		{
            ObjectsCache.SharedObjectsCache.GetGameObject(YellowShot, _yellowshot1.position);
            ObjectsCache.SharedObjectsCache.GetGameObject(YellowShot, _yellowshot2.position);  
			_ystime = Time.time;
		}

		if (Time.time - _mstime >= MsFirerate)
		{
            ObjectsCache.SharedObjectsCache.GetGameObject(Missile, _missile1.position);
            ObjectsCache.SharedObjectsCache.GetGameObject(Missile, _missile2.position);       
			_mstime = Time.time;
		}
	}
}
