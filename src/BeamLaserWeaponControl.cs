/*
 * Builds a fixed set of continuous beams once in Awake, laid out by Count around the player's
 * anchors. CreateBeam parents each beam to this weapon so it moves with it. After that, Update
 * only switches the beams on or off with the shared FireEnabled flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeamLaserWeaponControl : BaseWeaponControl
{
	public GameObject BeamPrefab;

	private List<GameObject> _beams;

	void Awake()
	{
		base.Awake();

		_beams = new List<GameObject>();

		// Odd counts centre on the middle anchor. For Count 3, the two extra beams sit half the
		// left-to-right span to each side and half their vertical gap below. A Count outside 1 to
		// 4 creates no beams.
		if (Count == 1 || Count == 3)
		{
			CreateBeam(MiddleAnchor.position + new Vector3(0, 0, 0.02f));
			if (Count == 3)
			{
				CreateBeam(MiddleAnchor.position - new Vector3((RightAnchor.position.x - LeftAnchor.position.x)/2, Mathf.Abs((MiddleAnchor.position.y - LeftAnchor.position.y))/2) + new Vector3(0, 0, 0.02f));
				CreateBeam(MiddleAnchor.position + new Vector3((RightAnchor.position.x - LeftAnchor.position.x)/2, -Mathf.Abs((MiddleAnchor.position.y - RightAnchor.position.y))/2) + new Vector3(0, 0, 0.02f));
			}
		}
		else if (Count == 2 || Count == 4)
		{
			CreateBeam(LeftAnchor.position + new Vector3(0, 0, 0.02f));
			CreateBeam(RightAnchor.position + new Vector3(0, 0, 0.02f));
			// For Count 4, the extra beams sit midway in x between each side anchor and the
			// middle, raised from the side anchor by half the vertical gap.
			if (Count == 4)
			{
				CreateBeam(new Vector3((LeftAnchor.position.x + MiddleAnchor.position.x)/2, LeftAnchor.position.y +
				          ((Mathf.Abs(MiddleAnchor.position.y - LeftAnchor.position.y)/2)),
				               LeftAnchor.position.z) + new Vector3(0, 0, 0.02f));
				CreateBeam(new Vector3((RightAnchor.position.x + MiddleAnchor.position.x)/2, RightAnchor.position.y +
				                       ((Mathf.Abs(MiddleAnchor.position.y - RightAnchor.position.y)/2)),
				           RightAnchor.position.z) + new Vector3(0, 0, 0.02f));
			}
		}
	}

	void Update()
	{
		foreach (var beam in _beams)
		{
			beam.SetActive(FireEnabled);
		}
	}

	private void CreateBeam(Vector3 coords)
	{
		var beam = ObjectsCache.SharedObjectsCache.GetGameObject(BeamPrefab, coords);
		
		beam.transform.parent = this.transform;
		
		beam.GetComponent<BasePlayerBulletController>().Damage = Damage;

		_beams.Add(beam);
	}
}
