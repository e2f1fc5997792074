using System;
using System.Collections.Generic;
using Assets.Scripts.Base.Network;
using UnityEngine;
using Xunit;

public class AccountTests
{
    static string Server(string path)
    {
        return Environment.GetEnvironmentVariable("GAME_SERVER_URL") + path;
    }

    [Fact]
    public void LinkingFacebookToAnotherSaveLetsThePlayerKeepThatSave()
    {
        // The Facebook account already has a save of its own (made on another device).
        Game.Reset();
        bool made = false;
        UserController.InitUser("fb_" + (Environment.GetEnvironmentVariable("FB_USER_ID") ?? "1000000000000001"), "1", ok => made = ok);
        Assert.True(Game.RunUntil(() => made));
        string linkedId = UserController.NetworkModel.SocialId;

        Game.LogIn();
        var window = Game.Make<SelectSaveWindow>();
        var button = new GameObject("Facebook");
        button.AddComponent<tk2dUIItem>();
        var sprite = button.AddComponent<tk2dSprite>();
        button.AddComponent<FacebookButton>();
        EngineHost.Frame();
        Assert.Equal("Facebook", sprite.SpriteName);

        button.GetComponent<tk2dUIItem>().SimulateClick();
        Assert.True(Game.RunUntil(() => window.gameObject.activeSelf));
        Assert.Equal("FacebookLinked", sprite.SpriteName);
        Assert.Equal("1", window._LinkedLevel.text);

        window._LinkedSaveButton.SimulateClick();
        Assert.True(Game.RunUntil(() => UnityEngine.Object.FindObjectOfType<MessageBox>() != null));
        var box = UnityEngine.Object.FindObjectOfType<MessageBox>().gameObject;
        Assert.Equal(Menu.T("ChooseSave_LinkedSaved"), Game.Text(box, "_message"));
        EngineHost.Frame();
        Game.Click(box, "_okButtonUiItem");
        Assert.True(Game.RunUntil(() => Application.loadedLevelName == "LoginScene"));
        // The restart logs in to the kept save, which has not played the tutorial yet.
        Assert.True(Game.RunUntil(() => Application.loadedLevelName == "Gameplay"));
        Assert.Equal(linkedId, UserController.NetworkModel.SocialId);
    }

    [Fact]
    public void AnUpdateMergesOnlyTheKeysPresent()
    {
        int updates = 0;
        var errors = new List<string>();
        var model = new UserNetworkModel(() => updates++, errors.Add);

        Assert.True(model.Update("{\"Success\":true,\"Coins\":10,\"Lives\":3,\"OwnedHulls\":[101,102]}"));
        Assert.True(model.Update("{\"Success\":true,\"Coins\":7}"));
        Assert.True(model.Update("{\"Success\":true}"));
        Assert.False(model.Update("{\"Success\":false,\"Error\":\"InsufficientMoney\"}"));
        Assert.False(model.Update("not json"));

        Assert.Equal(7, model.Coins);
        Assert.Equal(3, model.Lives);
        Assert.Equal(new[] { 101, 102 }, model.OwnedHulls);
        Assert.Equal(2, updates);
        Assert.Equal(new[] { "InsufficientMoney" }, errors);
        Assert.Equal("InsufficientMoney", model.Error);
    }

    // Each reader of replies: the plain one, and the one AssociatePlatformId uses (its errors carry a Model).
    [Theory]
    [InlineData("Api/User/InitUser?api=2&source=0&clientId=", false, "complete")]
    [InlineData("Api/User/InitUser?api=2&source=0&clientId=", true, "complete")]
    [InlineData("Api/User/BuyItem?api=2&socialId=nobody", false, "UserNotFound")]
    [InlineData("Api/User/AssociatePlatformId?api=2&socialId=nobody", true, "UserNotFound")]
    [InlineData("Files/NoSuchFile.json", false, "ConnectionFailed")]
    [InlineData("Files/NoSuchFile.json", true, "ConnectionFailed")]
    public void RepliesAreToldApart(string path, bool chooseSave, string expected)
    {
        Game.Reset();
        string url = Server(path);
        string result = null;
        if (chooseSave)
            NetworkRequestHelper.Get(url, s => result = "complete", (ChooseSaveErrorNetworkModel e) => result = e.Error);
        else
            NetworkRequestHelper.Get(url, s => result = "complete", (ErrorNetworkModel e) => result = e.Error);
        Assert.True(Game.RunUntil(() => result != null));
        Assert.Equal(expected, result);
    }

    [Fact]
    public void AnUnknownSavedAccountOffersToQuitOrStartAgain()
    {
        Game.Reset();
        string saved = UserController.LocalModel.SocialId;
        UserController.LocalModel.SocialId = "nobody";
        Application.LoadLevel("LoginScene");
        Assert.True(Game.RunUntil(() => UnityEngine.Object.FindObjectOfType<DialogBox>() != null));
        var dialog = UnityEngine.Object.FindObjectOfType<DialogBox>().gameObject;
        Assert.Equal(Menu.T("Error_UnexpectedError"), Game.Text(dialog, "_message"));

        var start = InitGame.Instance;
        UserController.LocalModel.SocialId = saved;
        EngineHost.Frame();
        Game.Click(dialog, "_cancelButtonUiItem");
        EngineHost.RunFrames(2);
        Assert.NotSame(start, InitGame.Instance);
    }
}
