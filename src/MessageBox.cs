using UnityEngine;

/// <summary>
/// Modal message box with a single OK button, created from a Resources prefab by the static
/// ShowWindow overloads. A static count lets boxes stack. Opening the first box saves
/// Time.timeScale and pauses the game, and each further box is placed slightly nearer the camera.
/// The click that closes the last box restores the saved scale, runs the caller's callback and
/// destroys the box. The translated overloads look up both texts through TranslationManager first.
/// </summary>
public class MessageBox : MonoBehaviour {

    [SerializeField]
    protected tk2dTextMesh _message;

    [SerializeField]
    protected tk2dTextMesh _okButtonText;

    [SerializeField]
    protected tk2dUIItem _okButtonUiItem;

    protected static float _savedTimeScale;

    private static int _count;
    public static int Count {
        get { return _count; }
        protected set {
            _count = value;
        }
    }

    public event System.Action OnOkButtonClick;

    static MessageBox() {
        Count = 0;
    }

    // Use this for initialization
    protected void Start() {
        // Count drops before the check, so closing the last box (1 to 0) unpauses the game. The
        // callback runs afterwards; if it opens another box, that box saves the restored scale and
        // pauses again.
        _okButtonUiItem.OnClick += () => {
            Count--;
            if (Count < 1) {
                Time.timeScale = _savedTimeScale;
            }
            if (OnOkButtonClick != null)
                OnOkButtonClick();
            Destroy(gameObject);
        };
    }

    public static GameObject ShowWindow(string message, string button, System.Action onOkButtonPressed = null) {
        return ShowWindow(message, button, new Vector2(0, 0), onOkButtonPressed);
    }

    public static GameObject ShowWindow(string message, string button, Vector2 position, System.Action onOkButtonPressed = null) {
        Logger.Instance.Log("ShowWindow Count: " + Count + " TimeScale: " + Time.timeScale);

        // Resets a count left over from boxes that no longer exist, so the next box still saves
        // the scale and pauses.
        if (FindObjectsOfType<MessageBox>().Length < 1)
            Count = 0;
        if (Count < 1) {
            Logger.Instance.Log("Saving timeScale and pausing");
            _savedTimeScale = Time.timeScale;
            Time.timeScale = 0f;
            Logger.Instance.Log("Saved timeScale: " + _savedTimeScale);
        }
        // z is -(29 + Count * 0.1). For example, a second box opened over the first sits at -29.1,
        // in front of the first box at -29.
        GameObject createdDialogBox = (GameObject)Instantiate(
            Resources.Load("Prefabs/MessageBox"),
            new Vector3(position.x, position.y) + new Vector3(-4.31519f, -2.630337f, -(29f + Count * 0.1f)),
            Quaternion.identity
        );

        MessageBox dialogbox = createdDialogBox.GetComponent<MessageBox>();
        SetLabels(ref dialogbox, message, button);
        if (onOkButtonPressed != null)
            dialogbox.OnOkButtonClick += onOkButtonPressed;

        // Count rises only after the box is created, so the z offset uses the number of boxes
        // already open.
        Count++;
        return createdDialogBox;
    }

    public static GameObject ShowTranslatedWindow(string messageCode, string buttonCode, Vector2 position, System.Action onOkButtonPressed = null) {
        return ShowWindow(
             TranslationManager.Instance.GetTranslation(messageCode),
             TranslationManager.Instance.GetTranslation(buttonCode),
             position, onOkButtonPressed);
    }

    public static GameObject ShowTranslatedWindow(string messageCode, string buttonCode, System.Action onOkButtonPressed = null) {
        return ShowTranslatedWindow(messageCode, buttonCode, new Vector2(0, 0), onOkButtonPressed);
    }

    protected static void SetLabels(ref MessageBox dialogbox, string message, string okButton) {
        dialogbox._message.text = message;
        dialogbox._okButtonText.text = okButton;
    }


}
