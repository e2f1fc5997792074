/*
 * At Start, stores the first ParticleSystem found in the scene in a private nested holder.
 */
using UnityEngine;

public class ComponentAccessD : MonoBehaviour {

	public class Hoge
	{
		public ParticleSystem p;
	}

	Hoge h = new Hoge();

	// Use this for initialization
	void Start () {
		h.p = FindObjectOfType<ParticleSystem> ();
	}
}
