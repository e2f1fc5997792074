/*
 * Counts frames in a static counter, reset in Awake, that advances only while the time scale is
 * not near zero, so paused frames are skipped.
 */
using UnityEngine;
using System;

public class FrameCounter : MonoBehaviour {
	static int frames;

	public static int Frame { get { return frames; } }

	void Awake() {
		frames = 0;
	}

	void Update() {
		if (Math.Abs(Time.timeScale) > 0.01f)
		{
			frames++;
		}
	}
}
