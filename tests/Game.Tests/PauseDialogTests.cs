/*
 * Drives the gameplay pause menu, the timed level dialogs and the gameplay tutorial through their
 * inputs, and checks the windows shown, Time.timeScale and the music volume. Each test builds its
 * scene first, through GameplayScene.Load, Game helpers or a registered Gameplay scene, then moves
 * on with key presses, simulated clicks and EngineHost frames or timed runs. A Time.timeScale of 0
 * marks a paused game and 1 a running one.
 */
using UnityEngine;
using Xunit;

public class PauseDialogTests
{
    [Fact]
    public void BackPausesAndResumesAndQuitEndsTheLevelAsALoss()
    {
        GameplayScene.Load(GameplayScene.Hull());
        var pause = PauseMenu.Instance;
        // The back button gets the pause menu directly, so the Escape presses below reach the menu
        // through this controller.
        new GameObject("Back").AddComponent<BackButtonController>().Pausemenu = pause;

        Game.Press(KeyCode.Escape);
        Assert.True(pause.IsShown);
        Assert.Equal(0f, Time.timeScale);
        Game.Press(KeyCode.Escape);
        Assert.False(pause.IsShown);
        Assert.Equal(1f, Time.timeScale);

        // A third Escape reopens the menu so Quit can be clicked; quitting swaps the pause menu
        // for the fail screen and keeps the game paused.
        Game.Press(KeyCode.Escape);
        pause.QuitButton.SimulateClick();
        var lose = WinFailWindow.FailScreen;
        Assert.False(pause.IsShown);
        Assert.True(lose.IsShown);
        Assert.Equal(0f, Time.timeScale);
        // The continue button may be enabled only after further frames, so the check polls with
        // RunUntil instead of asserting at once.
        Assert.True(Game.RunUntil(() => lose.ContinueButtonUiItem.enabled));
    }

    [Fact]
    public void PauseWaitsForTheOtherWindowsAndResumeLeavesTheBombsShopPaused()
    {
        GameplayScene.Load(GameplayScene.Hull());
        var pause = PauseMenu.Instance;
        var bombs = GameplayBombsShop.Instance;
        ReviveMenu.Instance.Show();
        // Toggle is refused while the revive menu is shown, and again below while the win screen
        // is shown.
        pause.Toggle();
        Assert.False(pause.IsShown);
        ReviveMenu.Instance.Hide();
        ((GameplayWindowControllerBase)WinFailWindow.WinScreen).Show();
        pause.Toggle();
        Assert.False(pause.IsShown);
        ((GameplayWindowControllerBase)WinFailWindow.WinScreen).Hide();

        bombs.Show();
        pause.Toggle();
        Assert.True(pause.IsShown);
        // With the pause menu over the bombs shop, the shop's back button leaves the shop open;
        // once pause is toggled off the game stays at 0 until the shop itself is closed.
        bombs._BackButton.SimulateClick();
        Assert.True(bombs.IsShown);
        pause.Toggle();
        Assert.Equal(0f, Time.timeScale);
        bombs._BackButton.SimulateClick();
        Assert.False(bombs.IsShown);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheLevelDialogPausesAtItsTimesAndTheBossOverFlushesTheRest()
    {
        Game.Reset();
        var translations = new GameObject("Translations").AddComponent<TranslationManager>();
        translations.XmlFile = Resources.Load<TextAsset>("Translation");
        translations.Initialize();
        PlayerInfoBuffer.Level = 0;
        var dialogs = Game.Make<GameplayDialogController>();
        // Level 0's first dialog group is not shown at 2.9 s but is by 3.1 s.
        EngineHost.RunFor(2.9f);
        Assert.False(dialogs.Shown);

        EngineHost.RunFor(0.2f);
        Assert.True(dialogs.Shown);
        Assert.True(dialogs.Dialog.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // While a dialog is shown the music is lowered to 0.2, and it is back at 1 when the dialog
        // closes.
        Assert.Equal(0.2f, SoundManager.MusicVolume);
        Assert.Equal(Menu.T("Dialog_0_1"), dialogs.Phrase.text);
        EngineHost.RunFor(0.3f);
        // Each background click follows a 0.3 s run and moves to the next phrase; the click after
        // the last phrase closes the dialog.
        dialogs.BackgroundUiItem.SimulateClick();
        EngineHost.Frame();
        Assert.Equal(Menu.T("Dialog_0_2"), dialogs.Phrase.text);
        Assert.Equal("AICore", dialogs.Portrait.SpriteName);
        EngineHost.RunFor(0.3f);
        dialogs.BackgroundUiItem.SimulateClick();
        EngineHost.Frame();
        Assert.False(dialogs.Shown);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, SoundManager.MusicVolume);

        // The next group is due at 60 s; the boss's end shows it at once, and Skip closes it.
        dialogs.BossOver = true;
        EngineHost.Frame();
        Assert.Equal(Menu.T("Dialog_0_3"), dialogs.Phrase.text);
        dialogs.SkipButton.SimulateClick();
        EngineHost.RunFor(0.3f);
        Assert.False(dialogs.Shown);
        Assert.False(dialogs.BossOver);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheTutorialTeachesInTimedStepsAndItsBossCompletesItOnTheServer()
    {
        Game.LogIn(tutorialDone: false);
        PlayerInfoBuffer.Hull = GameplayScene.Hull();
        PlayerInfoBuffer.LevelData = new LevelData { MoveTimer = 120, Enemies = "[]" };
        EngineHost.RegisterScene("Gameplay", GameplayScene.Build);
        EngineHost.LoadScene("Gameplay");
        var tutorial = Object.FindObjectOfType<GameplayTutorialDialogs>();
        EngineHost.RunFor(15.1f);
        Assert.True(tutorial.Shown);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Menu.T("Tutor_initial"), tutorial.Phrase.text);
        Assert.False(tutorial.AbilityButton.gameObject.activeSelf);
        for (int i = 0; i < 7; i++)
        {
            EngineHost.RunFor(0.15f);
            // Seven clicks step through the first group, and only the fifth phrase (i = 4) shows
            // the arrow at the health bar.
            Assert.Equal(i == 4, tutorial.HpArrow.activeSelf);
            tutorial.Background.SimulateClick();
        }
        EngineHost.Frame();
        Assert.False(tutorial.Shown);
        Assert.Equal(1f, Time.timeScale);

        // At 30 s only the free bomb moves the tutorial on.
        EngineHost.RunFor(15f);
        Assert.Equal(GameplayTutorialDialogs.LockState.Ability, tutorial.Lock);
        Assert.True(tutorial.AbilityButton.gameObject.activeSelf);
        EngineHost.RunFor(0.15f);
        // Under the Ability lock a background click leaves the tutorial shown; the B press below
        // closes it and resumes the game.
        tutorial.Background.SimulateClick();
        EngineHost.Frame();
        Assert.True(tutorial.Shown);
        Game.Press(KeyCode.B);
        EngineHost.Frame();
        Assert.False(tutorial.Shown);
        Assert.Equal(1f, Time.timeScale);

        // The boss's finished death animation shows the wait message, then MainMenu loads with
        // GameplayTutorialCompleted set on the network model.
        new GameObject("TutorialBoss").AddComponent<TutorialBossDeath>().DeathAnimationFinished();
        Assert.True(GameplayPleaseWaitMessage.Instance.IsShown);
        Assert.True(Game.RunUntil(() => Application.loadedLevelName == "MainMenu"));
        Assert.True(UserController.NetworkModel.GameplayTutorialCompleted);
    }
}
