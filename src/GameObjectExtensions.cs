/*
 * Sets a GameObject and its direct children to one active state; grandchildren keep their own
 * flags.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static void SetActiveRecursively(this GameObject gameObject, bool val)
    {
        gameObject.SetActive(val);
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).gameObject.SetActive(val);
        }
    }
}
