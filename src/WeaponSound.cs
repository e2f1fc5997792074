/*
 * Repeats a weapon sound every fixed number of frames, with the interval picked from LoopFrames by
 * the weapon's Count.
 */
using UnityEngine;

public class WeaponSound : MonoBehaviour
{
    public string Sound;
    public int[] LoopFrames;

    int _frames;
    int _lastSound;
    int _loopframes;
    int _count;
    public void Start()
    {
        _frames = -1;
        _count = gameObject.GetComponent<BaseWeaponControl>().Count;
        _loopframes = LoopFrames[_count - 1];
        // Starting a full interval behind makes the first counted frame play at once: at frame 0,
        // 0 minus -L gives L.
        _lastSound = -_loopframes;
    }

    void Update()
    {
        // Frames are counted only while the time scale is at least 0.1, so a paused game plays no
        // repeats.
        if (Time.timeScale >= 0.1f)
        {
            _frames++;
        }
        if (_frames - _lastSound >= _loopframes)
        {
            GameplaySoundManager.PlayerSound(Sound);
            _lastSound = _frames;
        }
    }
}
