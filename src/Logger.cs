/*
 * Keeps a rolling list of the newest log messages in one lazily created Logger that survives scene
 * loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class Logger : MonoBehaviour {

	private List<string> _messages = new List<string>();

	int _width = 500;
	int _height = 500;

	public int _maxMessages = 10;

	private Logger(){
	}

	static Logger instance = null;
	public static Logger Instance {
		get {
			if(instance != null){
				return instance;
			}

			instance = new GameObject("Logger").AddComponent<Logger>();
			DontDestroyOnLoad(instance.gameObject);

			return instance;
		}
	}

	public void Log(string message){
		_messages.Add(message);
		// With the default cap of 10, the eleventh message drops the oldest one.
		if(_messages.Count > _maxMessages)
		{
			_messages.RemoveAt(0);
		}
	}

	public void Clear(){
		_messages = new List<string>();
	}
}
