/*
 * Chooses level background music in Start and switches to boss music when the enemy spawner
 * reports a boss. Start subscribes ChangeMusic to the spawner's OnEnemySpawn event and plays a
 * looping clip picked by PlayerInfoBuffer.Level. When a spawned object is a boss, ChangeMusic
 * raises ComboTextAction, plays a warning effect and starts SwitchToBoss. SwitchToBoss fades out
 * the current source, waits, and starts a looping boss clip. MusicClip must hold at least six
 * entries: indices 2 to 5 serve as level music, and 0 and 1 as boss music.
 */
using UnityEngine;
using System;
using System.Collections;


public class MusicPlayer : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by level in Start and SwitchToBoss. Levels outside -1 to 12 start no music
    /// and get no boss switch.
    /// </summary>
    public AudioClip[] MusicClip;
    public EnemySpawner Spawner;
    /// <summary>
    /// The source captured at the moment of the boss switch, so that it can be faded out.
    /// </summary>
    AudioSource _currentsrc;

    /// <summary>
    /// Raised with the value 3 each time a boss spawns.
    /// </summary>
    public event Action<int> ComboTextAction;

    void Start()
    {
        Spawner.OnEnemySpawn += ChangeMusic;
        // Level -1 is the value for which the tutorial dialogs run. For example, level 2 starts
        // MusicClip[2] here and moves to MusicClip[1] when a boss appears.
        switch (PlayerInfoBuffer.Level)
        {
            case -1:
                SoundManager.Play(MusicClip[4], true);
                break;
            case 0:
                SoundManager.Play(MusicClip[3], true);
                break;
            case 1:
                SoundManager.Play(MusicClip[5], true);
                break;
            case 2:
                SoundManager.Play(MusicClip[2], true);
                break;
            case 3:
                SoundManager.Play(MusicClip[4], true);
                break;
            case 4:
                SoundManager.Play(MusicClip[3], true);
                break;
            case 5:
                SoundManager.Play(MusicClip[5], true);
                break;
            case 6:
                SoundManager.Play(MusicClip[2], true);
                break;
            case 7:
                SoundManager.Play(MusicClip[5], true);
                break;
            case 8:
                SoundManager.Play(MusicClip[2], true);
                break;
            case 9:
                SoundManager.Play(MusicClip[3], true);
                break;
            case 10:
                SoundManager.Play(MusicClip[5], true);
                break;
            case 11:
                SoundManager.Play(MusicClip[4], true);
                break;
            case 12:
                SoundManager.Play(MusicClip[4], true);
                break;
        }
    }

    void ChangeMusic(GameObject enemySpawned)
    {
        EnemyControl enemy = enemySpawned.GetComponent<EnemyControl>();
        // Because && binds tighter than ||, this is true when the object's EnemyControl reports
        // IsBoss. It is also true when the object carries a BossController, whether or not it has
        // an EnemyControl.
        if (enemy != null && enemy.IsBoss || enemySpawned.GetComponent<BossController>() != null)
        {
            ComboTextAction(3);
            SoundManager.PlaySFX("BossApproaching");
            // Every boss spawn starts a new switch, so several bosses start several coroutines.
            StartCoroutine(SwitchToBoss());
        }
    }

    IEnumerator SwitchToBoss()
    {
        // Each case passes a length of 2 to CrossOut for the current source, waits 2 seconds, then
        // plays the boss clip looped. Only the clip index differs between cases.
        switch (PlayerInfoBuffer.Level)
        {
            case -1:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                // With no current source the fade is skipped, but the wait and the new clip still
                // happen.
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                // WaitForSeconds uses scaled time, so a zero time scale holds the boss music back
                // until play resumes.
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[0], true);
                break;
            case 0:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[1], true);
                break;
            case 1:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[1], true);
                break;
            case 2:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[1], true);
                break;
            case 3:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[0], true);
                break;
            case 4:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[1], true);
                break;
            case 5:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[1], true);
                break;
            case 6:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[0], true);
                break;
            case 7:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[1], true);
                break;
            case 8:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[1], true);
                break;
            case 9:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[0], true);
                break;
            case 10:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[1], true);
                break;
            case 11:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[1], true);
                break;
            case 12:
                _currentsrc = SoundManager.GetCurrentAudioSource();
                if (_currentsrc != null) SoundManager.CrossOut(2, _currentsrc);
                yield return new WaitForSeconds(2);
                SoundManager.Play(MusicClip[0], true);
                break;
        }
        // Yields one more frame before the coroutine ends.
        yield return true;
    }
}
