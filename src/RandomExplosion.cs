using UnityEngine;

public class RandomExplosion : Explosion {

	public GameObject[] Explosions;
	public int minBlasts, maxBlasts;
	public float minTime, maxTime, minRange, maxRange;
	private float _lastExpTime, _deltaTime;
	private int _repeat, _i;
	private bool _started;
	public bool NoCache;
	public float Shakelength, Shakedeltatime, Shakedeltacoord;

	void Start () {
		_started = true;
		_lastExpTime = Time.time;
		_deltaTime = 0;
		FindObjectOfType<PlayerControl>().ShakeScreen(Shakelength, Shakedeltatime, Shakedeltacoord);
		// With the int overload, Range excludes maxBlasts, so the count runs from minBlasts to
		// maxBlasts - 1.
		_repeat = Random.Range (minBlasts, maxBlasts);
		_i = 0;
	}

	/// <summary>
	/// Calling Start again on reuse resets the counters and shakes the screen once more; the first
	/// enable leaves it to the engine's own Start.
	/// </summary>
	void OnEnable() {
		if (_started) Start();
	}
	
	void Update () {
		// When NoCache is set the object keeps spawning blasts forever.
		if ((_i >= _repeat) && (!NoCache)) {
			ObjectsCache.SharedObjectsCache.DisableObject (gameObject);
			return;
		}
		// The first blast fires at once because _deltaTime starts at 0; each later gap is random
		// between minTime and maxTime.
		if (Time.time - _lastExpTime > _deltaTime) {
            ObjectsCache.SharedObjectsCache.GetGameObject(Explosions [Random.Range (0, Explosions.Length)], transform.position + new Vector3(Random.Range (minRange, maxRange), Random.Range (minRange, maxRange), 0.1f));
			_lastExpTime = Time.time;
			_deltaTime = Random.Range (minTime, maxTime);
			_i++;
		}
	}
}
