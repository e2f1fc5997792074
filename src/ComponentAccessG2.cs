/*
 * At Start, subscribes the empty Callback to the act event of a ComponentAccessG1 found in the
 * scene.
 */
using UnityEngine;

public class ComponentAccessG2 : MonoBehaviour {

	public void Start()
	{
		FindObjectOfType<ComponentAccessG1> ().act += Callback;
	}

	public void Callback()
	{
	}
}
