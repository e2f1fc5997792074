/*
 * Declares a parameterless delegate type and a public event of that type.
 */
using UnityEngine;

public class ComponentAccessG1 : MonoBehaviour {

	public delegate void Test();

	public event Test act;
}
