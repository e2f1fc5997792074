/*
 * Tests of account handling against a game server at GAME_SERVER_URL: linking Facebook to an
 * account that already has a save, merging partial JSON replies into UserNetworkModel, telling
 * successes, server errors and failed connections apart in both reply readers, keeping the saved
 * account when a reply cannot be read, and restarting when the saved account is unknown. Some
 * tests swap in a local HttpListener that gives one fixed reply. The tests share engine and static
 * state, so most begin with Game.Reset or Game.LogIn, advance frames with EngineHost and wait on
 * callbacks through Game.RunUntil, asserting that it reports the condition met.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Base.Network;
using UnityEngine;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// If GAME_SERVER_URL is unset, the null concatenates as an empty string and the path alone is
    /// returned.
    /// </summary>
    static string Server(string path)
    {
        return Environment.GetEnvironmentVariable("GAME_SERVER_URL") + path;
    }

    // A server that answers every request with the same reply, one the server stand-in never gives.
    static System.Net.HttpListener Replying(string reply)
    {
        // Listens on a free local URL, and HttpListener prefixes must end with a slash. Each
        // request, whatever its path or method, gets the reply with the default status 200 and is
        // closed. Stop ends the loop, since the pending GetContextAsync then fails and the
        // background task ends.
        var listener = new System.Net.HttpListener();
        listener.Prefixes.Add(Game.FreeUrl() + "/");
        listener.Start();
        System.Threading.Tasks.Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        });
        return listener;
    }

    [Fact]
    public void LinkingFacebookToAnotherSaveLetsThePlayerKeepThatSave()
    {
        // The Facebook account already has a save of its own (made on another device).
        Game.Reset();
        bool made = false;
        // Makes the Facebook save first, under fb_ plus FB_USER_ID or a fixed id when that
        // variable is unset, and keeps the social id it was given to compare after the restart.
        UserController.InitUser("fb_" + (Environment.GetEnvironmentVariable("FB_USER_ID") ?? "1000000000000001"), "1", ok => made = ok);
        Assert.True(Game.RunUntil(() => made));
        string linkedId = UserController.NetworkModel.SocialId;

        // The player then logs in to a save of their own; after one frame the Facebook button
        // shows its unlinked sprite.
        Game.LogIn();
        var window = Game.Make<SelectSaveWindow>();
        var button = new GameObject("Facebook");
        button.AddComponent<tk2dUIItem>();
        var sprite = button.AddComponent<tk2dSprite>();
        button.AddComponent<FacebookButton>();
        EngineHost.Frame();
        Assert.Equal("Facebook", sprite.SpriteName);

        // Clicking links the account; because it already has a save, the select-save window opens
        // with that save's level, and the button switches to its linked sprite.
        button.GetComponent<tk2dUIItem>().SimulateClick();
        Assert.True(Game.RunUntil(() => window.gameObject.activeSelf));
        Assert.Equal("FacebookLinked", sprite.SpriteName);
        Assert.Equal("1", window._LinkedLevel.text);

        // Keeping the linked save shows a message box; its OK button reloads LoginScene, and the
        // restart ends in Gameplay signed in with the linked social id.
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
        // The two callbacks count updates and collect error codes, so the asserts can tell what
        // each reply raised.
        var model = new UserNetworkModel(() => updates++, errors.Add);

        // Trace: the first reply sets all three fields, the second changes only Coins to 7 and
        // leaves Lives at 3, and the third carries no fields, so only the first two raise the
        // update callback. A failed reply returns false and passes its Error to the callback and
        // to model.Error, while text that is not JSON returns false without reaching the error
        // list.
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
    [InlineData("Api/User/BuyItem?api=2&socialId=nobody", true, "UserNotFound")]
    [InlineData("{\"Success\":true}", false, "complete")]
    public void RepliesAreToldApart(string path, bool chooseSave, string expected)
    {
        Game.Reset();
        // A path of the server stand-in, or a reply (in braces) of a server of the test's own.
        var own = path.StartsWith("{") ? Replying(path) : null;
        // Expected results are complete for a readable success, the server's error code, or
        // ConnectionFailed for a file the server lacks; the last row shows that a bare success
        // reply reads as complete.
        string url = own != null ? own.Prefixes.First() : Server(path);
        string result = null;
        // chooseSave picks the error model the reply is read into; where a path is tried with both
        // readers, both give the same result.
        if (chooseSave)
            NetworkRequestHelper.Get(url, s => result = "complete", (ChooseSaveErrorNetworkModel e) => result = e.Error);
        else
            NetworkRequestHelper.Get(url, s => result = "complete", (ErrorNetworkModel e) => result = e.Error);
        Assert.True(Game.RunUntil(() => result != null));
        Assert.Equal(expected, result);
        // Stops the test's own listener so it does not keep answering after the test.
        if (own != null)
            own.Stop();
    }

    [Fact]
    public void AnUnreadableReplyKeepsTheSavedAccount()
    {
        // Logs in, signs in to Facebook, then remembers the saved social id.
        Game.LogIn();
        Facebook.Unity.FB.LogInWithReadPermissions(null, null);
        string saved = UserController.LocalModel.SocialId;
        // PathGenerator's static BaseUri is read and swapped by reflection, so every request goes
        // to a listener answering with HTML that no reply reader can parse.
        var baseUri = typeof(UserController).Assembly.GetType("Assets.Scripts.Base.Network.PathGenerator").GetField("BaseUri");
        string server = (string)baseUri.GetValue(null);
        var own = Replying("<html>Service busy</html>");
        baseUri.SetValue(null, own.Prefixes.First());
        bool chosen = false, failed = false;
        bool? loggedIn = null;
        try
        {
            // Both ChooseSave and a fresh InitUser with the saved id meet the unreadable reply;
            // each wait ends on whichever callback comes first.
            UserController.ChooseSave(UserController.LoginPlatform.Facebook, true, () => chosen = true, e => failed = true);
            Assert.True(Game.RunUntil(() => chosen || failed));
            UserController.InitUser(saved, "0", ok => loggedIn = ok);
            Assert.True(Game.RunUntil(() => loggedIn != null));
        }
        finally
        {
            // Restored in finally, so a failing assert does not leave later tests talking to the
            // HTML listener.
            baseUri.SetValue(null, server);
            own.Stop();
        }
        // Neither call succeeded, and the social id, both in memory and in the saved
        // localmodel.txt, is still the one from before.
        Assert.False(chosen);
        Assert.False(loggedIn);
        Assert.Equal(saved, UserController.LocalModel.SocialId);
        Assert.Contains(saved, System.IO.File.ReadAllText(Application.persistentDataPath + "/save/localmodel.txt"));
    }

    [Fact]
    public void AnUnknownSavedAccountOffersToQuitOrStartAgain()
    {
        Game.Reset();
        string saved = UserController.LocalModel.SocialId;
        // An id the server does not know; loading LoginScene then meets it and shows an
        // unexpected-error dialog.
        UserController.LocalModel.SocialId = "nobody";
        Application.LoadLevel("LoginScene");
        Assert.True(Game.RunUntil(() => UnityEngine.Object.FindObjectOfType<DialogBox>() != null));
        var dialog = UnityEngine.Object.FindObjectOfType<DialogBox>().gameObject;
        Assert.Equal(Menu.T("Error_UnexpectedError"), Game.Text(dialog, "_message"));

        var start = InitGame.Instance;
        // The real id goes back before cancelling, so the restart started by the cancel button can
        // log in; two frames later InitGame.Instance is a different object.
        UserController.LocalModel.SocialId = saved;
        EngineHost.Frame();
        Game.Click(dialog, "_cancelButtonUiItem");
        EngineHost.RunFrames(2);
        Assert.NotSame(start, InitGame.Instance);
    }
}
