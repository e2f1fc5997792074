/*
 * Holds one inspector-assigned Transform reference and has no behaviour.
 */
using UnityEngine;

public class ComponentAccessA : MonoBehaviour {
	public Transform acceess;
}
