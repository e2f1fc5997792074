// Stand-in for Sound Manager Pro: remembers the music, the last effect, mute and volume state; plays no sound.
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager
{
    public static AudioClip Music;
    public static string LastSFX;
    public static float MusicVolume = 1;
    static bool _muted;
    static bool _musicMuted;
    static readonly Dictionary<string, AudioClip> _groups = new Dictionary<string, AudioClip>();

    public static void Play(AudioClip clip, bool loop)
    {
        Music = clip;
    }

    public static void PlaySFX(string clipName)
    {
        LastSFX = clipName;
    }

    public static void PlaySFX(AudioClip clip)
    {
        LastSFX = clip.name;
    }

    public static void PlaySFX(AudioSource source, string clipName, bool loop)
    {
        LastSFX = clipName;
    }

    // A group's clip bears the group's name.
    public static AudioClip LoadFromGroup(string groupName)
    {
        AudioClip clip;
        if (!_groups.TryGetValue(groupName, out clip))
            _groups[groupName] = clip = new AudioClip { name = groupName };
        return clip;
    }

    // No audio source ever plays.
    public static AudioSource GetCurrentAudioSource()
    {
        return null;
    }

    public static void CrossOut(float duration, AudioSource source)
    {
    }

    public static void SetVolumeMusic(float volume)
    {
        MusicVolume = volume;
    }

    public static void Mute(bool mute)
    {
        _muted = mute;
    }

    public static bool IsMuted()
    {
        return _muted || _musicMuted;
    }

    public static void MuteMusic()
    {
        _musicMuted = !_musicMuted;
    }

    public static bool IsMusicMuted()
    {
        return _musicMuted;
    }
}
