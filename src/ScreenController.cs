/*
 * Switches between GUI screens by moving them. Change places every screen at local y 50 and moves
 * the chosen one to the origin. Start shows StartScreen, and the static Instance refers to the
 * live controller between Awake and OnDestroy. MyGUIScreen pairs a screen name and object with
 * protection and paid flags.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MyGUIScreen {
    [SerializeField]
    public string Name;
    [SerializeField]
    public GameObject Go;
    [SerializeField]
    public bool KidProtected = true;
    public bool Paid;
    public bool RateProt;

    public MyGUIScreen(string name, GameObject go, bool kidProtected = true) {
        Name = name;
        Go = go;
        KidProtected = kidProtected;
    }
}

public class ScreenController : MonoBehaviour {
    public static ScreenController Instance;

    public tk2dTextMesh StarmatterLabel;
    public tk2dTextMesh CreditsLabel;

    [HideInInspector]
    public int StartScreen;
    [HideInInspector]
    public int CurScreen;
    [HideInInspector]
    public List<MyGUIScreen> AllScreens = new List<MyGUIScreen>();

    public void OffAll() {
        foreach (var item in AllScreens) {
            item.Go.transform.localPosition = new Vector3(0f, 50f, 0f);
        }
    }

    void Awake() {
        Instance = this;
    }

    void OnDestroy() {
        Instance = null;
    }

    // Use this for initialization
    void Start() {
        Change(StartScreen);
    }

    public void Change(int newScreen) {
        CurScreen = newScreen;
        OffAll();
        // newScreen must index AllScreens. CurScreen is updated and all screens are hidden before
        // this lookup, so a bad index throws with no screen shown.
        AllScreens[CurScreen].Go.transform.localPosition = Vector3.zero;
    }
}
