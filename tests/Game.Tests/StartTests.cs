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

        Assert.True(Game.RunUntil(() => Application.loadedLevelName == "Gameplay"));
        Assert.True(UserController.Initialized);
        Assert.Equal(-1, PlayerInfoBuffer.Level);
        Assert.NotEmpty(InitGame.Instance.Scroller.Hulls);
        Assert.Contains(UserController.NetworkModel.SocialId, File.ReadAllText(Application.persistentDataPath + "/save/localmodel.txt"));
    }
}
