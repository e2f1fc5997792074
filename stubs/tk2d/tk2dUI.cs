// Stand-in for 2D Toolkit (tk2d) UI: clickable items, the scrollable area and the layout container.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;

    // The stand-in's own hook: the host or a test clicks the item. An inactive or disabled item ignores it.
    public void SimulateClick()
    {
        if (enabled && gameObject.activeInHierarchy && OnClick != null) OnClick();
    }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength;
    // Scroll position, 0 (top) to 1 (end of the content).
    public float Value;
    public GameObject contentContainer;
    public bool allowScrollWheel = true;
    public bool allowSwipeScrolling = true;

    // The vertical spread of the content's children.
    public float MeasureContentLength()
    {
        float min = 0, max = 0;
        Transform content = contentContainer.transform;
        for (int i = 0; i < content.childCount; i++)
        {
            float y = content.GetChild(i).localPosition.y;
            min = Math.Min(min, y);
            max = Math.Max(max, y);
        }
        return max - min;
    }
}

public class tk2dUILayoutContainer : MonoBehaviour
{
    public Vector3 MinBounds;
    public Vector3 MaxBounds;

    public Vector3 GetMinBounds()
    {
        return MinBounds;
    }

    public Vector3 GetMaxBounds()
    {
        return MaxBounds;
    }

    public void SetBounds(Vector3 min, Vector3 max)
    {
        MinBounds = min;
        MaxBounds = max;
    }
}

public class tk2dTileMap : MonoBehaviour
{
    public GameObject renderData;
}
