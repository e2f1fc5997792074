/*
 * Runs two independent weapons, paired yellow shots and paired red lasers, each with its own
 * interval and timer. Each volley takes two projectiles from the shared ObjectsCache at two named
 * child points. Both timers start half an interval back, so each weapon fires first half its own
 * period after spawn.
 */
using UnityEngine;

public class PiranhaEnemyControl : MonoBehaviour
{
	public GameObject YellowShot;
	public GameObject RedLaser;
	
	public float YsFirerate;
	public float RlFirerate;
	
	private float _ystime;
	private float _rltime;

    private Transform _yellowshot1;
    private Transform _yellowshot2;
    private Transform _redlaser1;
    private Transform _redlaser2;

	void Start ()
	{
		_ystime = Time.time - YsFirerate / 2;
		// With RlFirerate 3 and a spawn at t=0, _rltime is -1.5 and the first laser pair fires at
		// t=1.5.
		_rltime = Time.time - RlFirerate / 2;
        _yellowshot1 = transform.FindChild("Yellowshot1").transform;
        _yellowshot2 = transform.FindChild("Yellowshot2").transform;
        _redlaser1 = transform.FindChild("RedLaser1").transform;
        _redlaser2 = transform.FindChild("RedLaser2").transform;
	}
	
	void Update ()
	{
		// The check uses >=, so an interval of zero fires every frame. Because the timer restarts
		// at the current time, the real interval is the rate rounded up to the next frame.
		if (Time.time - _ystime >= YsFirerate)
		{
            ObjectsCache.SharedObjectsCache.GetGameObject(YellowShot, _yellowshot1.position);
            ObjectsCache.SharedObjectsCache.GetGameObject(YellowShot, _yellowshot2.position);     
			_ystime = Time.time;
		}
		
		if (Time.time - _rltime >= RlFirerate)
		{
            ObjectsCache.SharedObjectsCache.GetGameObject(RedLaser, _redlaser1.position);
            ObjectsCache.SharedObjectsCache.GetGameObject(RedLaser, _redlaser2.position);      
			
			_rltime = Time.time;
		}
	}
}
