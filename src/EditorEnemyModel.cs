/*
 * Holds one enemy's editor data: a prefab, a group id (-1 by default), a spawn time and a list of
 * EnemySpline path entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class EditorEnemyModel
{
    private float _spawnTime;

    public EditorEnemyModel()
    {
        _spawnTime = 1;
        Splines = new List<EnemySpline>();
        Prefab = null;
        GroupId = -1;
    }

    public int GroupId { get; set; }

    public List<EnemySpline> Splines { get; set; }
    public float SpawnTime
    {
        get { return _spawnTime; }
        // Negative input is clamped, so setting -2 stores 0.
        set { _spawnTime = Mathf.Max(0f, value); }
    }

    public GameObject Prefab { get; set; }
}

public class EnemySpline
{
    public CurvySpline Spline;
    public bool Repeat;
    public float[] MovementParabolaCoeffs;
}
