/*
 * Describes one enemy entry (group, prefab, spline name, parabola coefficients) whose spawn time
 * is clamped so it is never below zero.
 */
using UnityEngine;

public class JsonEnemyModel
{
	private float _spawnTime;

	public int GroupId { get; set; }

	public string Prefab { get; set; }

	public string Spline { get; set; }

	public float[] MovementParabolaCoeffs { get; set; }
	
	public float SpawnTime {
		get { return _spawnTime; }
		set { _spawnTime = Mathf.Max (0f, value); }
	}
}
