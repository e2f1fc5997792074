/*
 * Builds the level's background from PlayerInfoBuffer.LevelData.Layers at scene start. Each layer
 * prefab is loaded, placed, given a mover component carrying the layer's speed and parented under
 * this object. After all layers, the mission-start sound plays and weapon fire is enabled.
 */
using UnityEngine;

public class BackgroundSpawner : MonoBehaviour
{
    public EnemySpawner Spawner;
    public static float MoveTimer;

    private void Start()
    {
        for (int i = 0; i < PlayerInfoBuffer.LevelData.Layers.Length; i++)
        {
            SetLayerParameters(PlayerInfoBuffer.LevelData.Layers[i]);
        }
        SoundManager.PlaySFX("MissionStart");
        BaseWeaponControl.FireEnabled = true;
    }

    private void SetLayerParameters(LayerData data)
    {
        var prefab = Resources.Load(data.PrefabPath);
        // A missing resource skips this layer without error, and the remaining layers still spawn.
        if (prefab == null)
        {
            return;
        }

        // Placing at StartOffset + Speed × Spawner.TimeOffset starts the layer where it would be
        // after TimeOffset seconds of scrolling; e.g. Speed (0,-2,0) and TimeOffset 3 shift it by
        // (0,-6,0).
        var newObject = Instantiate(prefab, data.StartOffset + data.Speed * Spawner.TimeOffset, new Quaternion()) as GameObject;
        if (newObject == null)
        {
            return;
        }

        var tilemap = newObject.GetComponent<tk2dTileMap>();
        if (tilemap != null)
        {
            // For tile maps the mover goes on the render data object, so that object, not the
            // instantiated root, is the one moved and reparented.
            var newScript = tilemap.renderData.AddComponent<BackgroundMover>();
            newScript.transform.parent = transform;
            newScript.Speed = data.Speed;
        }
        else if (prefab.name == "Clouds")
        {
            var newScript = newObject.AddComponent<CloudMove>();
            newScript.transform.parent = transform;
            newScript.Speed = data.Speed;
        }
        else
        {
            var newScript = newObject.AddComponent<BackgroundMover>();
            newScript.transform.parent = transform;
            newScript.Speed = data.Speed;
        }

    }
}
