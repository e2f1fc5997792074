/*
 * Holds one public flag, true by default, that marks enemy firing as enabled.
 */
using UnityEngine;

public class BaseEnemyWeaponControl : MonoBehaviour
{
    public bool FireEnabled = true;
}
