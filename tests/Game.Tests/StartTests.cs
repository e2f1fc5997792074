/*
 * Checks start-up and shared menu pieces: booting into a new account and the tutorial, the login
 * title's motion, the life timer, translations and their fallback, and message and dialog boxes
 * and how they pause the game. It also covers the wait overlay and the rate and restart buttons.
 * Each test starts from Game.Reset or Game.LogIn, builds what it needs as plain GameObjects, and
 * runs frames or timed runs before reading state.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootLogsInANewAccountAndStartsTheTutorial()
    {
        Game.Reset();
        EngineHost.RegisterScene("Boot", () => new GameObject("Boot").AddComponent<LoadLevel>());
        UserController.LocalModel.SocialId = null;
        EngineHost.LoadScene("Boot");

        // Once logged in, the server goes: the three catalogue loads fail and one box offers to start again,
        // which leaves the box count as it was (boxes of earlier tests may have been destroyed uncounted).
        int count = MessageBox.Count;
        // The server's base address is read by reflection so it can be swapped once the user is
        // updated and put back afterwards.
        var baseUri = typeof(InitGame).Assembly.GetType("Assets.Scripts.Base.Network.PathGenerator").GetField("BaseUri");
        string server = (string)baseUri.GetValue(null);
        Assert.True(Game.RunUntil(() => InitGame.Instance != null));
        EngineHost.Frame();
        System.Action serverGoes = () => baseUri.SetValue(null, "http://127.0.0.1:1/");
        // Swapping on UserUpdated lets the log-in succeed while the loads after it fail.
        UserController.UserUpdated += serverGoes;
        try
        {
            Assert.True(Game.RunUntil(() => Object.FindObjectOfType<DialogBox>() != null));
            // Only one box may appear, so a second within 1 s fails the test.
            Assert.False(Game.RunUntil(() => Object.FindObjectsOfType<DialogBox>().Length > 1, 1f));
        }
        finally
        {
            UserController.UserUpdated -= serverGoes;
            // Restoring the address in finally keeps later steps and tests on the real server even
            // when an assertion fails.
            baseUri.SetValue(null, server);
        }
        // Cancel on the box goes on to the new account's gameplay tutorial, where
        // PlayerInfoBuffer.Level is -1.
        Game.Click(Object.FindObjectOfType<DialogBox>().gameObject, "_cancelButtonUiItem");

        Assert.True(Game.RunUntil(() => Application.loadedLevelName == "Gameplay"));
        Assert.Equal(count, MessageBox.Count);
        Assert.True(UserController.Initialized);
        Assert.Equal(-1, PlayerInfoBuffer.Level);
        Assert.NotEmpty(InitGame.Instance.Scroller.Hulls);
        Assert.Contains(UserController.NetworkModel.SocialId, File.ReadAllText(Application.persistentDataPath + "/save/localmodel.txt"));
    }

    [Fact]
    public void TheLoginTitleSwingsBetweenItsAnchors()
    {
        Game.Reset();
        var mover = Game.Make<LoginTitleMover>();
        // With the right anchor at x = 10, the title is past 9.9 within 1 s and still past 7 half
        // a second later.
        mover.RightAnchor.transform.position = new Vector3(10, 0, 0);
        EngineHost.RunFor(1f);
        Assert.True(mover.TitlePic.transform.position.x > 9.9f);
        EngineHost.RunFor(0.5f);
        Assert.True(mover.TitlePic.transform.position.x > 7f);
    }

    [Fact]
    public void ALifeComesBackAfterTheWaitUpToFive()
    {
        Game.LogIn();
        var account = UserController.NetworkModel;
        account.Lives = 4;
        // With 4 lives and 1 s left on the timer, no life comes at 0.9 s; the fifth comes by 1.1 s
        // with the timer reset to 1800, and at five lives a timer running out adds none.
        account.TimeTillNewLife = 1;

        EngineHost.RunFor(0.9f);
        Assert.Equal(4, account.Lives);
        EngineHost.RunFor(0.2f);
        Assert.Equal(5, account.Lives);
        Assert.Equal(1800, account.TimeTillNewLife);

        account.TimeTillNewLife = 1;
        EngineHost.RunFor(1.5f);
        Assert.Equal(5, account.Lives);
    }

    [Fact]
    public void TextsComeInTheSystemLanguageElseInEnglish()
    {
        Game.Reset();
        EngineHost.Language = SystemLanguage.Russian;
        try
        {
            var manager = new GameObject("Translations").AddComponent<TranslationManager>();
            manager.XmlFile = new TextAsset("<translations><translationGroup param=\"Play\"><text lang=\"English\">Play</text>"
                + "<text lang=\"Russian\">Играть</text></translationGroup><translationGroup param=\"Close\"><!-- no Russian yet -->"
                + "<text lang=\"English\">Close</text></translationGroup></translations>");
            manager.Initialize();

            var label = new GameObject("Label");
            label.SetActive(false);
            label.AddComponent<tk2dTextMesh>();
            label.AddComponent<TranslationLabel>().Parameter = "Play";
            label.SetActive(true);
            // The label is built inactive and switched on after Parameter is set, so the text is
            // looked up with the parameter in place.
            Assert.Equal("Играть", label.GetComponent<tk2dTextMesh>().text);

            var box = MessageBox.ShowTranslatedWindow("Play", "Close");
            Assert.Equal("Играть", Game.Text(box, "_message"));
            // Close has no Russian text and falls back to English; a parameter with no group at
            // all throws.
            Assert.Equal("Close", Game.Text(box, "_okButtonText"));
            var dialog = DialogBox.ShowTranslatedWindow("Close", "Close", "Play");
            Assert.Equal("Играть", Game.Text(dialog, "_cancelButtonText"));
            Assert.Throws<TranslationManager.TranslationException>(() => manager.GetTranslation("Missing"));
            EngineHost.Frame();
            Game.Click(box, "_okButtonUiItem");
            Game.Click(dialog, "_okButtonUiItem");
        }
        finally
        {
            EngineHost.Language = SystemLanguage.English;
        }
    }

    [Fact]
    public void StackedBoxesPauseTheGameUntilTheLastOneCloses()
    {
        Game.Reset();
        Time.timeScale = 0.5f;
        string closed = "";
        var box = MessageBox.ShowWindow("Saved", "OK", () => closed += "box ");
        var dialog = DialogBox.ShowWindow("Quit?", "Yes", "No", Vector2.zero, () => closed += "yes ", () => closed += "no ");
        EngineHost.Frame();
        // Showing a box pauses the game whatever the scale was, here 0.5.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("No", Game.Text(dialog, "_cancelButtonText"));

        Game.Click(dialog, "_cancelButtonUiItem");
        EngineHost.Frame();
        Assert.True(dialog == null);
        // Closing the dialog alone keeps the pause because the message box is still open; closing
        // that too restores the 0.5, and the callbacks run in closing order.
        Assert.Equal(0f, Time.timeScale);

        Game.Click(box, "_okButtonUiItem");
        EngineHost.Frame();
        Assert.Equal("no box ", closed);
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void PleaseWaitFollowsTheStateAndRateAndRestartButtonsAct()
    {
        Game.Reset();
        // LoginScene is registered empty, so the restart button below has a scene to load without
        // starting a log-in.
        EngineHost.RegisterScene("LoginScene", () => { });
        var menu = new MainMenuViewModel();
        var overlay = new GameObject("PleaseWait").AddComponent<PleaseWaitView>();
        overlay.SetModel(menu);
        menu.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
        Assert.Equal(Vector3.zero, overlay.transform.localPosition);
        menu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
        // Shown puts the overlay at the origin and Hidden moves it 50 up.
        Assert.Equal(new Vector3(0, 50, 0), overlay.transform.localPosition);

        UserController.LocalModel.Rated = false;
        var rate = new GameObject("Rate");
        rate.AddComponent<tk2dUIItem>();
        rate.AddComponent<RateButton>();
        var restart = new GameObject("Restart");
        restart.AddComponent<tk2dUIItem>();
        restart.AddComponent<Restart>();
        EngineHost.Frame();
        rate.GetComponent<tk2dUIItem>().SimulateClick();
        // Rating hides its button and saves Rated true into the local model file.
        Assert.False(rate.activeSelf);
        Assert.Contains("\"Rated\":true", File.ReadAllText(Application.persistentDataPath + "/save/localmodel.txt"));

        restart.GetComponent<tk2dUIItem>().SimulateClick();
        EngineHost.Frame();
        Assert.Equal("LoginScene", Application.loadedLevelName);
    }
}
