// Stand-in for the 2D Toolkit (tk2d) sprite animator: a played clip lasts frames/fps seconds of game time
// (no frames: it ends in the next Update), then AnimationCompleted is raised. Nothing is drawn.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public string name = "";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 30;
}

public class tk2dSpriteAnimation : UnityEngine.Object
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    public tk2dSpriteAnimationClip GetClipByName(string clipName)
    {
        return Array.Find(clips, c => c.name == clipName);
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public int DefaultClipId;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    tk2dSpriteAnimationClip _clip;
    float _time;
    bool _playing;

    public tk2dSpriteAnimationClip CurrentClip { get { return _clip; } }
    public bool Playing { get { return _playing; } }
    public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

    // Plays the current clip, else the library's default clip.
    public void Play()
    {
        if (_clip == null)
            _clip = Library != null && DefaultClipId < Library.clips.Length ? Library.clips[DefaultClipId] : new tk2dSpriteAnimationClip();
        if (!_playing) Begin(_clip);
    }

    // A clip the library lacks plays as an empty clip of that name. The clip already playing goes on.
    public void Play(string clipName)
    {
        if (_playing && _clip.name == clipName) return;
        tk2dSpriteAnimationClip clip = Library != null ? Library.GetClipByName(clipName) : null;
        Begin(clip ?? new tk2dSpriteAnimationClip { name = clipName });
    }

    public void StopAndResetFrame()
    {
        _playing = false;
        _time = 0;
    }

    void Begin(tk2dSpriteAnimationClip clip)
    {
        _clip = clip;
        _time = 0;
        _playing = true;
    }

    void Update()
    {
        if (!_playing) return;
        _time += Time.deltaTime;
        if (_time < _clip.frames.Length / _clip.fps) return;
        _playing = false;
        if (AnimationCompleted != null) AnimationCompleted(this, _clip);
    }
}
