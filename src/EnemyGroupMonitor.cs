/*
 * Counts spawns and deaths per enemy group id in static dictionaries shared across the game,
 * ignoring id -1. Only OnSpawn creates a group's entries, so OnDeath expects that id to have
 * spawned first.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyGroupMonitor {

	[SerializeField]
	private static Dictionary<int, int> groupSpawnCounter = new Dictionary<int, int>();
	[SerializeField]
	private static Dictionary<int, int> groupDeathCounter = new Dictionary<int, int>();

	public static void OnSpawn (int groupId) {
		if (groupId != -1)
		{
			if (groupSpawnCounter.ContainsKey(groupId))
			{
				groupSpawnCounter[groupId]++;
			}
			else
			{
				groupSpawnCounter.Add(groupId, 1);
				groupDeathCounter.Add(groupId, 0);
			}
		}
	}

	public static void OnDeath (int groupId) {
		if (groupId != -1)
		{
			groupDeathCounter[groupId]++;
		}
	}
}
