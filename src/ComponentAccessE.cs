/*
 * At Start, caches Camera.main through a private property backed by field c.
 */
using UnityEngine;

public class ComponentAccessE : MonoBehaviour {
	private Camera c;

	private Camera cam
	{
		get
		{
			return c;
		}
		set
		{
			c = value;
		}
	}

	void Start()
	{
		this.cam = Camera.main;
	}
}
