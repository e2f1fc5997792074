/*
 * Shows or hides a window by moving its cached transform: local y 0 means shown and y 50 means
 * hidden. Subclasses must call base.Awake before using Show, Hide or Toggle.
 */
using UnityEngine;

public abstract class GameplayWindowControllerBase : MonoBehaviour {
    private Transform _trf;

    // Use this for initialization
    protected void Awake () {
        _trf = transform;
	}

    public void Show() {
        _trf.localPosition = new Vector3(0, 0, 0);
    }
    public void Hide() {
        _trf.localPosition = new Vector3(0, 50, 0);
    }
    public void Toggle() {
        _trf.localPosition = Mathf.Abs(_trf.localPosition.y) <= 0.01f ? new Vector3(0, 50, 0) : new Vector3(0, 0, 0);
    }
    public bool IsShown { get { return Mathf.Abs(_trf.localPosition.y) < 0.01f; } }
}
