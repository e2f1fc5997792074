/*
 * Exposes an int and a serializable nested class that references ComponentAccessB and a GameObject
 * array.
 */
using UnityEngine;

public class ComponentAccessC : MonoBehaviour {
	public int hoge;

	[System.Serializable]
	public class SerializedClass
	{
		public ComponentAccessB accessb;
		public GameObject[] objects;
	}

	public SerializedClass serializeClass;
}
