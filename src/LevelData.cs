/// <summary>
/// One level file (/Files/Levels/&lt;key&gt;.json), read by LitJson in the menu and used in gameplay.
/// </summary>
public class LevelData
{
    public LayerData[] Layers { get; set; }

    /// <summary>
    /// Level length in seconds: the progress bar fills over it and backgrounds slow down in its
    /// last 50 seconds.
    /// </summary>
    public float MoveTimer { get; set; }

    /// <summary>
    /// The enemy list as JSON text (a string inside the level JSON), parsed by EnemySpawner.
    /// </summary>
    public string Enemies { get; set; }
}
