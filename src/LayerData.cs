/// <summary>
/// One background layer: its prefab, where it starts at level time 0 and its scroll velocity in
/// units per second.
/// </summary>
public class LayerData
{
    public string PrefabPath { get; set; }

    public Vector3Double StartOffset { get; set; }

    public Vector3Double Speed { get; set; }
}
