/*
 * Stretches a top-bar layout container so its left and right edges line up with the screen edges
 * in world space. Start caches the main camera and its pixel rect and resizes once. Update
 * compares the current pixel rect with the cached one each frame and resizes again only when it
 * has changed.
 */
using UnityEngine;

public class MenuUIResize : MonoBehaviour
{

    public Transform TopBarBottomLeftAnchor;
    public Transform TopBarBottomRightAnchor;
    public tk2dUILayoutContainer TopBarContainer;
    
    // Use this for initialization
    void Start()
    {
        mainCamera = Camera.main;
        resolution = mainCamera.pixelRect;
        ResizeInterface();
    }

    private Camera mainCamera;
    private Rect resolution;

    // Update is called once per frame
    void Update()
    {
        if (mainCamera.pixelRect != resolution)
        {
            resolution = mainCamera.pixelRect;
            ResizeInterface();
        }
    }

    private void ResizeInterface()
    {
        var min = TopBarContainer.GetMinBounds();
        // Only x is replaced. The container's existing y bounds are kept on both corners.
        min.x = mainCamera.ScreenToWorldPoint(new Vector3(0, 0)).x;
        var max = TopBarContainer.GetMaxBounds();
        max.x = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, 0)).x;
        TopBarContainer.SetBounds(min, max);
    }
}
