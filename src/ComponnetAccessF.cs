/*
 * At Start, creates a Hoge and stores the main camera's GameObject in it.
 */
using UnityEngine;

public class ComponnetAccessF : MonoBehaviour {

	[System.Serializable]
	public class Hoge
	{
		public GameObject oh;
	}

	public Hoge h{get;set;}

	public void Start()
	{		
		h = new Hoge();
		h.oh = Camera.main.gameObject;
	}
}
