using UnityEngine;

/// <summary>
/// Holds an inspector-assigned array of ComponentAccessC components, with no behaviour.
/// </summary>
public class ComponentAccessB : MonoBehaviour {
	public ComponentAccessC[] accesses;
}
