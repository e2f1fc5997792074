/*
 * Downloads the level list as JSON into a static list, and reports success or a single failure
 * code.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Base.Network;
using UnityEngine;

public static class LevelNetworkController
{
    /// <summary>
    /// Stays null until the first successful load.
    /// </summary>
    public static List<LevelNetworkModel> Levels;

    public static bool IsInitialized
    {
        // Checks both null and empty, so a server reply with no levels still counts as not loaded.
        get { return Levels != null && Levels.Count > 0; }
    }

    public static void LoadModels(Action onComplete = null, Action<string> onError = null)
    {
        var url = PathGenerator.Path("Files/Levels.json");
        NetworkRequestHelper.Get(url,
            answer =>
            {
                var levelNetworkModels = LitJson.JsonMapper.ToObject<List<LevelNetworkModel>>(answer);
                // Only a non-null parse replaces Levels and calls onComplete. Otherwise the old
                // list stays and no callback runs.
                if (levelNetworkModels != null)
                {
                    Levels = levelNetworkModels;
                    if (onComplete != null) onComplete();
                }
            },
            error =>
            {
                if (onError != null) onError("FailedLoadLevels");
            });
    }
}

public class LevelNetworkModel
{
    public string Name { get; set; }
    public string LevelDesignFile { get; set; }
    public string Thumbnail { get; set; }
    public bool Paywall { get; set; }
    public int Price { get; set; }
}
