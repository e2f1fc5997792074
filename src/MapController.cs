/*
 * Streams map area prefabs into a scrollable area, so only the areas near the viewed position
 * exist. Start sets the content length to one fixed height of 22.8 per area. Each frame, Update
 * turns the scroll value into an area index and SpawnWithOffset keeps areas within LoadOffset of
 * it. Nearer areas are loaded from Resources and farther ones are destroyed. SpawnedAreas maps an
 * array position to its live instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapController : MonoBehaviour {
    public tk2dUIScrollableArea ScrollableArea;
    public Area[] Areas;
    public Dictionary<int, GameObject> SpawnedAreas = new Dictionary<int, GameObject>();
    float _contentHeight = 22.8f;

    public int StartOffset = -10;
    public int LoadOffset = 2;

    void Start() {
        ScrollableArea.ContentLength = _contentHeight * Areas.Length;
    }

    void Update() {
        int area = GetCurrentArea();
        if (area < 0 || area >= Areas.Length)
            return;
        SpawnWithOffset(area, LoadOffset);
    }

    int GetCurrentArea() {
        // Converts the normalized scroll value into a content offset, then into an area index. For
        // example, with 10 areas the length is 228; at Value 0.5 the offset is 114 and the index
        // is 5.
        float contentPosition = ScrollableArea.Value * ScrollableArea.ContentLength;
        return (int)(contentPosition / _contentHeight);
    }

    void SpawnWithOffset(int index, int offset) {
        // The window is clamped to the array. For example, index 1 with offset 2 gives min -1,
        // clamped to 0, and max 3, so areas 0 to 3 are kept and 4 onwards are destroyed.
        int min = index - offset;
        int max = index + offset;

        if (min < 0)
            min = 0;
        if (max >= Areas.Length)
            max = Areas.Length - 1;

        // Spawn inside offset
        for (int i = min; i <= max; ++i) {

            if (!SpawnedAreas.ContainsKey(i)) {
                GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Maps/" + Areas[i].PrefabName));
                go.transform.parent = ScrollableArea.contentContainer.transform;
                // Areas stack downward by array position; Area.Index does not affect placement or
                // keys.
                go.transform.localPosition = new Vector3(0f, -i * _contentHeight, 0f);
                SpawnedAreas[i] = go;
            }
        }

        // Remove anything inside [0 .. offset_min) interval
        for (int i = 0; i < min; ++i) {
            if (SpawnedAreas.ContainsKey(i)) {
                GameObject.Destroy(SpawnedAreas[i]);
                SpawnedAreas.Remove(i);
            }
        }

        // Remove anything inside (offset_max .. MaxAreas_value) interval
        for (int i = max + 1; i < Areas.Length; ++i) {
            if (SpawnedAreas.ContainsKey(i)) {
                GameObject.Destroy(SpawnedAreas[i]);
                SpawnedAreas.Remove(i);
            }
        }
    }

}

[System.Serializable]
public class Area {
    [SerializeField]
    public int Index;
    [SerializeField]
    public string PrefabName;
}
