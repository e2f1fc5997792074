/*
 * Repeats a weapon sound every LoopTime seconds of scaled time, with the interval picked by the
 * weapon's Count. The first sound plays after the loop length plus Delay plus 0.01 seconds.
 */
using UnityEngine;

public class WeaponSoundRealtime : MonoBehaviour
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
        _time = 0f - 0.01f - Delay;
        _count = gameObject.GetComponent<BaseWeaponControl>().Count;
        _looptime = LoopTime[_count - 1];
        _lastSound = 0;
    }

    void Update()
    {

        _time += Time.deltaTime;
        
        if (_time - _lastSound >= _looptime)
        {
            GameplaySoundManager.PlayerSound(Sound);
            // The interval restarts from the frame that fired, so late frames push later sounds
            // back. With a loop of 1 and Delay 0, the first sound fires at about 1.01 seconds.
            _lastSound = _time;
        }
    }
}
