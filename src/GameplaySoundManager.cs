/*
 * Plays gameplay sound effects through four pools of audio sources assigned in the inspector, and
 * exposes static methods so any script can call them without holding a reference. Start copies the
 * instance arrays and the explosion flag into static fields, and OnDestroy clears the arrays. Each
 * category method passes its pool to Sound, which plays the clip on the first idle source.
 */
using UnityEngine;

public class GameplaySoundManager : MonoBehaviour
{
    public AudioSource[] PlayerAudioSources;
    public AudioSource[] ExplosionAudioSources;
    public AudioSource[] EnemyAudioSources;
    public AudioSource[] MiscAudioSources;
    public bool ExpEnabled;

    static bool _expenabled;
    static AudioSource[] _playerSources;
    static AudioSource[] _explosionSources;
    static AudioSource[] _enemySources;
    static AudioSource[] _miscSources;

    void OnDestroy()
    {
        _playerSources = null;
        _explosionSources = null;
        _enemySources = null;
        _miscSources = null;
    }

    void Start()
    {
        _playerSources = PlayerAudioSources;
        _explosionSources = ExplosionAudioSources;
        _enemySources = EnemyAudioSources;
        _miscSources = MiscAudioSources;
        _expenabled = ExpEnabled;
    }

    public static bool PlayerSound(string clip)
    {
        return Sound(clip, _playerSources);
    }

    public static bool ExplosionSound(string clip)
    {
        // Unless ExpEnabled was set on the instance when Start ran, explosion sounds are skipped
        // and the call reports false.
        if (!_expenabled) return false;
        return Sound(clip, _explosionSources);
    }

    public static bool EnemySound(string clip)
    {
        return Sound(clip, _enemySources);
    }

    public static bool MiscSound(string clip)
    {
        return Sound(clip, _miscSources);
    }

    /// <summary>
    /// Returns false when the clip is null, the pool is empty, or every source is null or already
    /// playing. A busy pool drops the sound rather than cutting one off.
    /// </summary>
    static bool Sound(string clip, AudioSource[] sources)
    {
        if (clip == null) return false;
        if (sources.Length < 1) return false;
        foreach (AudioSource source in sources)
        {
            if ((source == null) || (source.isPlaying)) continue;
            SoundManager.PlaySFX(source, clip, false);
            return true;
        }
        return false;
    }
}
