/*
 * At start, gives every listed bullet source the same BulletML pattern asset and then enables each
 * source.
 */
using UnityEngine;
using Pixelnest.BulletML;

public class BaseEnemyBulletMLWeaponControl : MonoBehaviour
{
    public BulletSourceScript[] Sources;
    public TextAsset xmlFile;

	void Start()
    {
        for (int i = 0; i < Sources.Length; i++)
        {
            Sources[i].xmlFile = xmlFile;
            Sources[i].enabled = true;
        }
    }
}
