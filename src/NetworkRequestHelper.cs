/*
 * Runs WWW requests as coroutines on a single hidden object and sorts each reply into success or
 * error for the caller's callbacks. Get and Post create the WWW and start a WaitForComplete
 * coroutine. The overload chosen depends on the type of the error callback. Each coroutine polls
 * until the request is done or has taken longer than 30 seconds, removes any byte-order mark from
 * the reply and then decides which callback to call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

public class NetworkRequestHelper : MonoBehaviour
{
    public static NetworkRequestHelper Instance
    {
        get
        {
            // The object is created lazily on first use and marked DontDestroyOnLoad, so requests
            // keep running across scene loads.
            if (_instance == null)
            {
                var go = new GameObject("_RequestHelper");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<NetworkRequestHelper>();
            }
            return _instance;
        }
    }

    private static NetworkRequestHelper _instance;

    public static void Post(string url, Dictionary<string, string> parameters, Action<string> onComplete, Action<ErrorNetworkModel> onError)
    {
        WWWForm form = new WWWForm();
        // The api value goes in the form body, next to the caller's fields.
        form.AddField("api", PlayerInfoBuffer.Api);
        foreach (var item in parameters)
        {
            form.AddField(item.Key, item.Value);
        }

        // A WWW built with a form sends a POST request.
        WWW www = new WWW(url, form);

        Instance.StartCoroutine(WaitForComplete(www, onComplete, onError));
    }

    public static void Get(string url, Action<string> onComplete, Action<ChooseSaveErrorNetworkModel> onError)
    {
        WWW www = new WWW(url);
        Instance.StartCoroutine(WaitForComplete(www, onComplete, onError));
    } 

    public static void Get(string url, Action<string> onComplete, Action<ErrorNetworkModel> onError)
    {
        WWW www = new WWW(url);
        Instance.StartCoroutine(WaitForComplete(www, onComplete, onError));
    } 

    private static IEnumerator WaitForComplete(WWW www, Action<string> onComplete, Action<ChooseSaveErrorNetworkModel> onError)
    {
        return WaitForComplete(www, 30, onComplete, onError);
    }

    private static IEnumerator WaitForComplete(WWW www, Action<string> onComplete, Action<ErrorNetworkModel> onError)
    {
        return WaitForComplete(www, 30, onComplete, onError);
    }

    private static IEnumerator WaitForComplete(WWW www, float timeout, Action<string> onComplete, Action<ErrorNetworkModel> onError)
    {
        // Time.time is scaled game time, so when timeScale is 0 the 30-second limit stops counting
        // down.
        float startTime = Time.time;
        while (!www.isDone)
        {
            if (Time.time - startTime > timeout)
            {
                www.Dispose();
                if (onError != null)
                    onError(new ErrorNetworkModel() 
                    { 
                        Success = false, 
                        Error = "ConnectionTimeout" 
                    });
                yield break;
            }
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            www.Dispose();
            if (onError != null) 
                onError(new ErrorNetworkModel()
                {
                    Error = "ConnectionFailed",
                    Success = false
                });
            yield break;
        }

        // Any byte-order mark in the reply is removed first, because it would otherwise upset the
        // JSON parse below.
        string result = www.text.Replace('\uFEFF'.ToString(CultureInfo.InvariantCulture), string.Empty);
        www.Dispose();
        ErrorNetworkModel err = null;
        try
        {
            // With SkipNonMembers false, LitJson throws on any member that ErrorNetworkModel
            // lacks. A normal data reply therefore fails here and is handed to onComplete.
            err = JsonMapper.ToObject<ErrorNetworkModel>(new JsonReader(result) { SkipNonMembers = false });
        }
        catch
        {
            // Not the error model's shape: a reply for onComplete.
        }
        // Only a reply that fits the error model and has Success false counts as a server error.
        // Everything else goes to onComplete as raw text.
        if (err != null && !err.Success)
        {
            Logger.Instance.Log("Post request error: " + err.Error);
            if (onError != null)
                onError(err);
        }
        else if (onComplete != null)
            onComplete(result);
    }

    private static IEnumerator WaitForComplete(WWW www, float timeout, Action<string> onComplete, Action<ChooseSaveErrorNetworkModel> onError)
    {
        float startTime = Time.time;
        while (!www.isDone)
        {
            if (Time.time - startTime > timeout)
            {
                www.Dispose();
                if (onError != null)
                    onError(new ChooseSaveErrorNetworkModel()
                    {
                        Success = false,
                        Error = "ConnectionTimeout"
                    });
                yield break;
            }
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            if (onError != null)
                onError(new ChooseSaveErrorNetworkModel()
                {
                    Error = "ConnectionFailed",
                    Success = false
                });
            yield break;
        }

        string result = www.text.Replace('\uFEFF'.ToString(CultureInfo.InvariantCulture), string.Empty);
        www.Dispose();
        // This variant reads the reply as generic JSON and decides by its Success member, not by
        // its shape.
        var jsonobj = JsonMapper.ToObject(result);
        if ((bool)jsonobj["Success"])
        {
            onComplete(result);
        }
        else
        {
            // On failure the server's Error text and, when present, the Model member as JSON text
            // are passed to onError. Model is an empty string otherwise.
            onError(new ChooseSaveErrorNetworkModel()
            {
                Success = false,
                Error = jsonobj["Error"].ToString(),
                Model = jsonobj.ContainsKey("Model") && jsonobj["Model"] != null ? jsonobj["Model"].ToJson() : string.Empty
            });
        }
    }
}
