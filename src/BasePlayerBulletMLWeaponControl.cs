/*
 * Picks one of four BulletML pattern files by Count, writes this weapon's Damage into the matching
 * bank prefabs, then gives that pattern to every source and enables it. A Count outside 1 to 4
 * returns early, leaving prefabs and sources as they were.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pixelnest.BulletML;

public class BasePlayerBulletMLWeaponControl : BaseWeaponControl
{
	//Fire Sources
	public BulletSourceScript[] Sources;
	public BulletBank bulletBank;
	public string[] Names;
	public TextAsset xmlFile1;
	public TextAsset xmlFile2;
	public TextAsset xmlFile3;
	public TextAsset xmlFile4;
	void Awake ()
	{
		base.Awake ();

		TextAsset xml;
		
		switch (Count)
		{
		case 1:
			xml = xmlFile1;
			break;
		case 2:
			xml = xmlFile2;
			break;
		case 3:
			xml = xmlFile3;
			break;
		case 4:
			xml = xmlFile4;
			break;
		default:
			return;
		}

		// Damage goes onto the prefab components, so every bullet later spawned from the named
		// entries carries it.
		IEnumerable<BulletBankEntry> bullets = bulletBank.bullets.Where(b => Names.Contains(b.name));

		foreach (BulletBankEntry bullet in bullets)
		{
			IBasePlayerBulletController controller =
				bullet.prefab.GetComponent(typeof (IBasePlayerBulletController)) as IBasePlayerBulletController;

			controller.Damage = Damage;
		}

		for (int i = 0; i < Sources.Length; i++)
		{
			Sources[i].xmlFile = xml;
			Sources[i].enabled = true;
		}
	}
}
