/*
 * Runs the scripted tutorial on level -1 only. It builds a list of dialog phrases and groups them
 * by the game time at which they appear, and a coroutine shows each group in turn. While a group
 * is on screen the game is paused with a time scale of zero. Each phrase's OnShow highlights part
 * of the interface, and the coroutine waits until MoveNext is called, usually from a phrase's
 * OnClick through the background click handler. Other scripts can read Lock and Shown to get the
 * current phrase's lock state and to learn whether a dialog is open.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameplayTutorialDialogs : MonoBehaviour
{
    /// <summary>
    /// One line of dialog: a portrait sprite name, translated text, and a trigger time in seconds
    /// after Awake. It also holds the callbacks run when it appears and when the background is
    /// clicked, plus the lock state published while it is current.
    /// </summary>
    private struct TutorialDialogPhrase
    {
        public string Sprite;
        public float Time;
        public int Order;
        public string Phrase;
        public Action OnShow;
        public Action OnClick;
        public LockState Lock;
    }

    /// <summary>
    /// All phrases that share a trigger time; they are shown one after another within a single
    /// pause.
    /// </summary>
    private class TutorialDialogGroup
    {
        public float Time;
        public List<TutorialDialogPhrase> Phrases;
    }

    public enum LockState
    {
        All,
        Ability,
        Bomb,
        None
    }
    
    public GameObject Window;
    public tk2dSprite Portrait;
    public tk2dTextMesh Phrase;
    public tk2dUIItem Background;
    public Transform HpBar;
    public GameObject HpArrow;
    public Transform ProgressBar;
    public GameObject ProgressArrow;
    public Transform ComboLabel;
    public GameObject ComboArrow;
    public GameObject PressToContinue;
    public FreeBombButtonScript AbilityButton;
    public PaidBombButtonScript PaidBombButton;
    public GameObject XPBar;
    public GameObject CoinBar;

    /// <summary>
    /// _next is set by MoveNext and polled by the coroutine. _shown is true only while a group is
    /// on screen, so MoveNext does nothing between groups.
    /// </summary>
    bool _next;
    bool _shown;
    /// <summary>
    /// Reference point for the group trigger times, measured in Time.time, which is scaled game
    /// time.
    /// </summary>
    float _startTime;

    List<TutorialDialogGroup> _grouppedPhrases;
    TutorialDialogPhrase _currentPhrase;

    LockState _lock;
    public LockState Lock
    {
        get { return _lock; }
    }

    public bool Shown
    {
        get { return _shown; }
    }


    void Awake()
    {
        PlayerControl player = FindObjectOfType<PlayerControl>();
        // Outside level -1 the object deactivates itself and returns, so no dialogs are built or
        // scheduled.
        if (PlayerInfoBuffer.Level != -1)
        {
            gameObject.SetActive(false);
            return;
        }
        // The ability and paid bomb buttons and the XP and coin bars start hidden; the last two
        // phrases reveal the buttons.
        AbilityButton.gameObject.SetActive(false);
        PaidBombButton.gameObject.SetActive(false);
        XPBar.SetActive(false);
        CoinBar.SetActive(false);
        Window.SetActive(false);
        // Clicks on the background go to whichever phrase is current, so each phrase decides
        // whether a click advances the dialog.
        Background.OnClick += () =>
        { 
            if (_currentPhrase.OnClick != null) _currentPhrase.OnClick.Invoke();
        };


        List<TutorialDialogPhrase> source = new List<TutorialDialogPhrase>
        {
            new TutorialDialogPhrase
            {
                Time = 15f, 
                Order = 0, 
                Sprite = "TutHero portrait", 
                Phrase = TranslationManager.Instance.GetTranslation("Tutor_initial"), 
                Lock = LockState.All, 
                OnClick = () =>
                {
                    MoveNext();
                }
            }, 
            new TutorialDialogPhrase
            {
                Time = 15f,
                Order = 1,
                Sprite = "AICore",
                Phrase = TranslationManager.Instance.GetTranslation("Tutor_initial2"),
                Lock = LockState.All, 
                OnClick = () =>
                {
                    MoveNext();
                }
            }, 
            new TutorialDialogPhrase
            {
                Time = 15f,
                Order = 2,
                Sprite = "AICore",
                Phrase = TranslationManager.Instance.GetTranslation("Tutor_basics"),
                Lock = LockState.All, 
                OnClick = () =>
                {
                    MoveNext();
                }
            },
            new TutorialDialogPhrase
            {
                Time = 15f,
                Order = 3,
                Sprite = "AICore",
                Phrase = TranslationManager.Instance.GetTranslation("Tutor_basics2"),
                Lock = LockState.All,
                OnClick = () =>
                {
                    MoveNext();
                }
            },            
            new TutorialDialogPhrase
            {
                Time = 15f,
                Order = 4,
                Sprite = "AICore",
                Phrase = TranslationManager.Instance.GetTranslation("Tutor_health"),
                Lock = LockState.All, 
                OnShow = () =>
                {
                    // The health bar moves to z -20 while the arrow points at it and back to -10
                    // on click, so its depth changes only for this phrase.
                    HpBar.position = new Vector3(HpBar.position.x, HpBar.position.y, -20);
                    HpArrow.SetActive(true);
                },
                OnClick = () =>
                {
                    HpBar.position = new Vector3(HpBar.position.x, HpBar.position.y, -10);
                    HpArrow.SetActive(false);
                    MoveNext();
                }
            }, 
            new TutorialDialogPhrase
            {
                Time = 15f,
                Order = 5,
                Sprite = "AICore",
                Phrase = TranslationManager.Instance.GetTranslation("Tutor_Progress"),
                Lock = LockState.All, 
                OnShow = () =>
                {
                    ProgressBar.position = new Vector3(ProgressBar.position.x, ProgressBar.position.y, -20);
                    ProgressArrow.SetActive(true);
                },
                OnClick = () =>
                {
                    ProgressBar.position = new Vector3(ProgressBar.position.x, ProgressBar.position.y, -10);
                    ProgressArrow.SetActive(false);
                    MoveNext();
                }
            }, 
            new TutorialDialogPhrase
            {
                Time = 15f,
                Order = 6,
                Sprite = "AICore",
                Phrase = TranslationManager.Instance.GetTranslation("Tutor_Combo"),
                Lock = LockState.All, 
                OnShow = () =>
                {
                    ComboLabel.position = new Vector3(ComboLabel.position.x, ComboLabel.position.y, -20);
                    ComboArrow.SetActive(true);
                },
                OnClick = () =>
                {
                    ComboLabel.position = new Vector3(ComboLabel.position.x, ComboLabel.position.y, -10);
                    ComboArrow.SetActive(false);
                    MoveNext();
                }
            }, 
            new TutorialDialogPhrase
            {
                Time = 30f,
                Order = 0, 
                Sprite = "AICore", 
                Phrase = TranslationManager.Instance.GetTranslation("Tutor_Bomb"), 
                Lock = LockState.Ability, 
                OnShow = () =>
                {
                    // This phrase hides the continue hint and has an empty OnClick, so background
                    // clicks do not advance it. It waits for MoveNext from elsewhere while Lock is
                    // Ability.
                    AbilityButton.gameObject.SetActive(true);
                    PressToContinue.SetActive(false);
                    AbilityButton.ShowTutorialArrow();
                    Transform ab = AbilityButton.transform;
                    ab.position = new Vector3(ab.position.x, ab.position.y, -20);
                }, 
                OnClick = () =>
                {
                }
            }, 
            new TutorialDialogPhrase
            {
                Time = 112f,
                Order = 0,
                Sprite = "AICore",
                Phrase = TranslationManager.Instance.GetTranslation("Tutor_Superbomb"), 
                Lock = LockState.Bomb, 
                OnShow = () =>
                {
                    // Same pattern as the ability phrase, with Lock set to Bomb. The player's
                    // TutorialPaidBomb is set to 1 before the arrow appears.
                    PaidBombButton.gameObject.SetActive(true);
                    PressToContinue.SetActive(false);
                    player.TutorialPaidBomb = 1;
                    Transform bomb = PaidBombButton.transform;
                    bomb.position = new Vector3(bomb.position.x, bomb.position.y, -20);
                    PaidBombButton.ShowTutorialArrow();
                }, 
                OnClick = () =>
                {
                }
            }
        };

        // No lock applies until the first group appears.
        _lock = LockState.None;

        // Phrases are grouped by exact equality of Time, and the groups are then sorted by Time.
        // For example, the times 15, 30 and 112 give three groups, the first holding seven phrases
        // in list order.
        List<TutorialDialogGroup> grouppedPhrases = new List<TutorialDialogGroup>();
        foreach (TutorialDialogPhrase phrase in source)
        {
            TutorialDialogGroup tutorialDialogGroup = grouppedPhrases.FirstOrDefault(g => g.Time == phrase.Time);
            if (tutorialDialogGroup == null)
            {
                tutorialDialogGroup = new TutorialDialogGroup
                {
                    Time = phrase.Time, 
                    Phrases = new List<TutorialDialogPhrase>()
                };
                grouppedPhrases.Add(tutorialDialogGroup);
            }
            tutorialDialogGroup.Phrases.Add(phrase);
        }
        _grouppedPhrases = grouppedPhrases.OrderBy(g => g.Time).ToList();
        _startTime = Time.time;
        StartCoroutine(ShowTutorialDialogs());
    }

    IEnumerator ShowTutorialDialogs()
    {
        foreach (TutorialDialogGroup group in _grouppedPhrases)
        {
            // Time.time stops while the time scale is zero, so time spent reading dialogs does not
            // count toward later trigger times.
            while (Time.time - _startTime < group.Time)
            {
                yield return null;
            }
            // A zero time scale freezes gameplay until the group's last phrase is dismissed.
            // Afterward the time scale is set back to exactly 1.
            Time.timeScale = 0;
            Window.SetActive(true);
            _shown = true;
            foreach (TutorialDialogPhrase phrase in group.Phrases)
            {
                _next = false;
                _lock = phrase.Lock;
                _currentPhrase = phrase;
                Portrait.SetSprite(phrase.Sprite);
                Phrase.text = phrase.Phrase;
                if (phrase.OnShow != null) phrase.OnShow.Invoke();
                // This 0.1 second wait uses the real-time clock because scaled time does not
                // advance while paused.
                float starttime = Time.realtimeSinceStartup;
                while (Time.realtimeSinceStartup - starttime < 0.1f)
                {
                    yield return null;
                }
                // Clearing the flag again discards any MoveNext that arrived during the delay, so
                // each phrase needs a fresh call after it has been visible for 0.1 seconds.
                _next = false;
                while (!_next)
                {
                    yield return null;
                }
            }
            // After the group, gameplay resumes, the window closes and Lock returns to None.
            Time.timeScale = 1;
            _shown = false;
            Window.SetActive(false);
            _lock = LockState.None;
        }
        yield break;
    }

    /// <summary>
    /// Ignored unless a group is on screen. Otherwise it only raises the flag that the coroutine is
    /// polling.
    /// </summary>
    public void MoveNext()
    {
        if (!_shown) return;
        _next = true;
    }
}
