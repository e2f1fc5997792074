/*
 * Repeats a weapon sound every LoopTime seconds of scaled time, with the interval picked by the
 * weapon's Count. The first sound plays after Delay seconds.
 */
using UnityEngine;

public class WeaponSoundRTBeam : MonoBehaviour
{
    public string Sound;
    public float[] LoopTime;
    public float Delay;

    float _time;
    float _lastSound;
    float _looptime;
    int _count;
    public void Start()
    {
        _count = gameObject.GetComponent<BaseWeaponControl>().Count;
        _looptime = LoopTime[_count - 1];
        // For example, with a loop of 2 and Delay 0.5, time starts at 1.5, so the sound fires at
        // 2, then at 4 and 6.
        _time = _looptime - Delay;
        _lastSound = 0;
    }

    void Update()
    {

        _time += Time.deltaTime;
        
        if (_time - _lastSound >= _looptime)
        {
            GameplaySoundManager.PlayerSound(Sound);
            // Advancing by a fixed step keeps the schedule from drifting with frame timing.
            _lastSound += _looptime;
        }
    }
}
