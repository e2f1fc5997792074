/*
 * Adds one life at a time on a timer while the user has fewer than five lives, from a singleton
 * component that survives scene loads. CheckNewLife is an iterator that Update advances by hand
 * once per frame. Initialize and ResetTime each replace it with a new iterator, which restarts the
 * wait from the frame it first runs.
 */
using LitJson;
using System;
using UnityEngine;
using System.Collections;

public class NewLifeMonitor : MonoBehaviour
{
    private bool _initialized = false;

    private IEnumerator _checkNewLifeEnumerator = null;
    public Action OnNewLifeEvent = null;

    private NewLifeMonitor()
    {
    }

    private static NewLifeMonitor instance = null;

    /// <summary>
    /// Because the iterator is advanced here rather than through StartCoroutine, replacing the
    /// field stops the old loop. The MoveNext result is ignored, so a finished iterator is simply
    /// advanced again each frame.
    /// </summary>
    void Update()
    {
        if (_checkNewLifeEnumerator != null)
            _checkNewLifeEnumerator.MoveNext();
    }

    public static NewLifeMonitor Instance
    {
        get
        {
            if (instance != null) return instance;
            instance = (new GameObject("NewLifeMonitor")).AddComponent<NewLifeMonitor>();
            DontDestroyOnLoad(instance.gameObject);
            return instance;
        }
    }

    public void Initialize()
    {
        if (!UserController.Initialized)
            return;

        _initialized = true;        
        _checkNewLifeEnumerator = CheckNewLife();

        Logger.Instance.Log("NewLifeMonitor initialized");
    }
    

    IEnumerator CheckNewLife()
    {
        Logger.Instance.Log("CheckNewLife started");
        
        if (!UserController.Initialized)
            yield break;

        float checkStartTime = Time.time;
        
        while (true)
        {
            // checkStartTime is not reset here, so time spent at five lives still counts toward
            // the wait unless ResetTime runs.
            if (UserController.NetworkModel.Lives >= 5)
            {
                yield return null;
                continue;
            }

            if (Time.time - checkStartTime < UserController.NetworkModel.TimeTillNewLife)
            {
                yield return null;
                continue;
            }

            Logger.Instance.Log("New life");
            UserController.NetworkModel.Lives++;
            var playerview = FindObjectOfType<View<PlayerViewModel>>();
            if (playerview != null && playerview.Model != null)
                playerview.Model.Lives++;
            checkStartTime = Time.time;
            // This goes through the property setter, which calls ResetTime and swaps in a new
            // iterator, so this loop is not resumed. Example: with TimeTillNewLife at 600 and 3
            // lives, a life arrives 600 s after the clock starts and the next one 1800 s later.
            UserController.NetworkModel.TimeTillNewLife = 30 * 60;
        }        
    }

    public void ResetTime()
    {
        _checkNewLifeEnumerator = CheckNewLife();
    }
}
