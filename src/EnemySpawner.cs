/*
 * Builds a spawn schedule from the level's enemy JSON and spawns each entry once the level clock
 * reaches its time. Awake parses the data, resolves each spline name to a scene CurvySpline, loads
 * the prefab from Resources, sorts entries by time and drops any before the time offset. Update
 * takes each due entry from ObjectsCache, gives it its splines and group id, raises OnEnemySpawn
 * and removes the entry so it spawns once. Enemy holds one schedule entry, and Boss is a read-only
 * record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public event Action<GameObject> OnEnemySpawn;

	private List<Enemy> _enemyList = new List<Enemy>();

	private float _timeOffset;
	private float _levelStartTime;
	public float TimeOffset { get { return _timeOffset; } }

	/// <summary>
	/// Seconds since Awake plus the offset; with offset 0 and Awake at 3 s, this reads 7 at time
	/// 10.
	/// </summary>
	public float LevelTime { get { return Time.time - _levelStartTime + _timeOffset; } }

	void Awake () {
		List<NewJsonEnemyModel> jsonEnemies;
		try
		{
			jsonEnemies = JsonMapper.ToObject<List<NewJsonEnemyModel>>(PlayerInfoBuffer.LevelData.Enemies);
		}
		catch (JsonException e) { Debug.LogError(e); return; }

		foreach (var jsonEnemy in jsonEnemies)
		{			
			var tempSplines = new List<EnemySpline>();
			foreach (var jsonEnemySpline in jsonEnemy.Splines ?? new NewJsonEnemyModel.JsonSpline[0])
			{
				// The named spline object must exist and be active in the scene when Awake runs.
				var tempSpline = GameObject.Find(jsonEnemySpline.Spline).GetComponent<CurvySpline>();
				tempSplines.Add(new EnemySpline {Spline = tempSpline, Repeat = jsonEnemySpline.Repeat, MovementParabolaCoeffs = jsonEnemySpline.MovementParabolaCoeffs});				
			}
			_enemyList.Add(new Enemy(Resources.Load<GameObject>("Prefabs/Enemies/" + jsonEnemy.Prefab), tempSplines, jsonEnemy.SpawnTime, jsonEnemy.GroupId));
		}

		_timeOffset = 0.0f;
		_levelStartTime = Time.time;

		// Null entries sort first, then the rest ascend by spawn time.
		_enemyList.Sort(delegate (Enemy x, Enemy y) {
			if (x == null) {
				if (y == null) {
					return 0;
				}
				return -1;
			}
			return y == null ? 1 : x.Time.CompareTo(y.Time);
		});

		// With _timeOffset at 0, this drops only entries with negative times.
		var enemiesPassed = _enemyList.Where((enemy => enemy.Time < _timeOffset)).ToList();
		foreach (var enemy in enemiesPassed) {
			_enemyList.Remove(enemy);
		}
	}
	
	void Update() {
		var spawningEnemies = new List<Enemy>();
		foreach (var enemy in _enemyList) {
			if (LevelTime >= enemy.Time) {
				// Each enemy appears at (0, 70, 0) until the walker's Update places it on its
				// spline.
				var go = ObjectsCache.SharedObjectsCache.GetGameObject(enemy.Prefab, new Vector3(0, 70, 0));
				var splineWalker = go.GetComponent<EnemySplineWalker>();
				if (splineWalker != null) {
					splineWalker.SetSplines(enemy.Splines ?? new List<EnemySpline>());
				}
				var enemyControl = go.GetComponent<EnemyControl>();
				if (enemyControl != null) {
					enemyControl.GroupId = enemy.GroupId;
				}

				spawningEnemies.Add(enemy);
				if (OnEnemySpawn != null) {
					OnEnemySpawn(go);
				}
			}
		}

		// Entries are removed after the loop because a List cannot change while foreach walks it.
		foreach (var spawningEnemy in spawningEnemies) {
			_enemyList.Remove(spawningEnemy);
		}
	}
}

public class Enemy {
	public Enemy(GameObject prefab, List<EnemySpline> splines, float time, int groupId = -1) {
		this.Prefab = prefab;
		this.Splines = splines;
		this.Time = time;
		this.GroupId = groupId;
	}
	
	public GameObject Prefab { get; private set; }
	public List<EnemySpline> Splines { get; private set; }
	public float Time { get; private set; }
	public int GroupId { get; private set; }
}

public class Boss
{
	public int Prefab { get; private set; }
    public int Spline { get; private set; }
    public float CollisionDamage { get; private set; }

    public float Time { get; private set; }
    public float SplineSpeed { get; private set; }

	public float GoldDropRate { get; private set; }
	public int GoldWorth { get; private set; }
    public int ScorePoints { get; private set; }
}
