using System.IO;
using UnityEngine;
using Xunit;

public class MusicTests
{
    // Levels -1..12 play their track at the start (3 -> clip 4) and a boss's track 2 s after it comes
    // (3 -> clip 0); other levels keep what plays.
    [Theory]
    [InlineData(3, "Track4", "Track0")]
    [InlineData(13, "Menu", "Menu")]
    public void EachLevelPlaysItsTrackAndABossBringsItsOwn(int level, string track, string boss)
    {
        Game.Reset();
        SoundManager.Play(new AudioClip { name = "Menu" }, true);
        PlayerInfoBuffer.Hull = GameplayScene.Hull();
        PlayerInfoBuffer.Level = level;
        PlayerInfoBuffer.LevelData = new LevelData { MoveTimer = 60, Enemies = LevelEndTests.Boss(1) };
        EngineHost.RegisterScene("Gameplay", () =>
        {
            GameplayScene.Build();
            var clips = Object.FindObjectOfType<MusicPlayer>().MusicClip;
            for (int i = 0; i < clips.Length; i++)
                clips[i] = new AudioClip { name = "Track" + i };
        });
        EngineHost.LoadScene("Gameplay");
        int banner = -1;
        Object.FindObjectOfType<MusicPlayer>().ComboTextAction += n => banner = n;
        EngineHost.Frame();
        Assert.Equal(track, SoundManager.Music.name);

        EngineHost.RunFor(1.1f);
        Assert.Equal(3, banner);
        Assert.Equal(track, SoundManager.Music.name);
        EngineHost.RunFor(2f);
        Assert.Equal(boss, SoundManager.Music.name);
    }

    [Fact]
    public void ThePauseMenusSoundButtonMutesTheMusicAndSavesTheChoiceThatANewStartApplies()
    {
        GameplayScene.Load(GameplayScene.Hull());
        var sound = PauseMenu.Instance.SoundButton.GetComponent<tk2dUIItem>();
        string saved = Application.persistentDataPath + "/save/localmodel.txt";

        sound.SimulateClick();
        Assert.True(SoundManager.IsMusicMuted());
        Assert.False(UserController.LocalModel.Music);
        Assert.Contains("\"Music\":false", File.ReadAllText(saved));
        Assert.True(PauseMenu.Instance.Crossout.activeSelf);

        // A new start as a new process makes it (the music plays, the local model is read from its file),
        // then another through the login scene: the music stays muted and the pause menu shows it.
        SoundManager.MuteMusic();
        Game.LogIn(newAccount: false);
        GameplayScene.Load(GameplayScene.Hull());
        var pause = PauseMenu.Instance;
        sound = pause.SoundButton.GetComponent<tk2dUIItem>();
        Assert.True(SoundManager.IsMusicMuted());
        Assert.True(pause.Crossout.activeSelf);

        sound.SimulateClick();
        Assert.False(SoundManager.IsMusicMuted());
        Assert.True(UserController.LocalModel.Music);
        Assert.Contains("\"Music\":true", File.ReadAllText(saved));
        Assert.False(pause.Crossout.activeSelf);
    }
}
