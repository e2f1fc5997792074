/*
 * Sets up one level button on the map and handles its click. A level is in one of three states,
 * compared against UserController.NetworkModel: not reached when levelNum is above
 * ProgressLocation, paywalled when flagged and above Paywall, and playable otherwise. These states
 * decide the tints, the lock and starmatter sprites, and what a click does. CheckPaywallLock
 * re-applies only the paywall overlay and the tints; PaywallWindow calls it on every button after
 * an unlock.
 */
using UnityEngine;
using Assets.Scripts.Base;

public class LevelStartButtonScript : View<MainMenuViewModel> {
    public PlayButtonView PlayButton;
    public tk2dSprite LevelBackground;
    public tk2dTextMesh LevelName;
    public tk2dUIItem LevelStartButton;
    public GameObject LockSprite;
    public GameObject StarmatterSprite;
    public GameObject PaywallLockObj;
    public tk2dSlicedSprite Borders;
    public int Price { get; private set; }
    bool _paywallLock;
    int _levelNum;

    public override void Bind() {
    }

    /// <summary>
    /// Each call adds another click handler. Calling it twice on the same button makes every click
    /// run the handler twice.
    /// </summary>
    public void SetLevelInfo(int levelNum, string levelDesignFile, string levelName, string bgSprite, bool paywallLock, int price) {
        _paywallLock = paywallLock;
        _levelNum = levelNum;
        Price = price;
        CheckPaywallLock();
        LevelBackground.SetSprite(bgSprite);
        LevelName.text = levelName;
        LevelBackground.color = (levelNum > UserController.NetworkModel.ProgressLocation) ? new Color(0.2f, 0.1f, 0.1f) // if new level - dark red tint
            : ((_paywallLock && (_levelNum > UserController.NetworkModel.Paywall)) ? new Color(0.4f, 0.4f, 0.7f) // else - if paywalled - blue tint
            : Color.white); // else - completed - white ( normal )
        Borders.color = (levelNum > UserController.NetworkModel.ProgressLocation) ? new Color(0.6f, 0.2f, 0.1f) // if new level - bright red border
            : ((_paywallLock && (_levelNum > UserController.NetworkModel.Paywall)) ? new Color(0.15f, 0.2f, 0.75f) // else - if paywalled - blue border
            : Color.white); // else - completed - white ( normal )
        // The lock sprite marks only levels not yet reached. Its state is set here and is not
        // refreshed by CheckPaywallLock.
        LockSprite.SetActive(levelNum > UserController.NetworkModel.ProgressLocation);
        // Shown only while today's starmatter is below the daily maximum, and only on the current
        // progress level or the one before it. For example, with ProgressLocation 5, levels 4 and
        // 5 show it.
        StarmatterSprite.SetActive(
            (UserController.NetworkModel.StarmatterToday < PlayerInfoBuffer.GetMaxStarmatterToday()) &&
            ((levelNum == UserController.NetworkModel.ProgressLocation) ||
            (levelNum == UserController.NetworkModel.ProgressLocation - 1))
        );

        LevelStartButton.OnClick += () => {
            // Progress and paywall values are read at click time, so changes made after
            // SetLevelInfo still apply. Clicking a level that has not been reached does nothing.
            if (UserController.NetworkModel.ProgressLocation < _levelNum)
                return;
            else {
                if (_paywallLock && (_levelNum > UserController.NetworkModel.Paywall)) {
                    // Opens the paywall with the price passed to SetLevelInfo. PaywallWindow uses
                    // that price for its coin check.
                    PaywallWindow.Show(price);
                    return;
                }
                else if (_levelNum > UserController.NetworkModel.ProgressLocation) {
                    return;
                }
                else {
                    // Expects a MenuTutorial in the scene. If the tutorial is running, this click
                    // advances it, nudges the map container's z, and re-enables wheel and swipe
                    // scrolling on the map.
                    MenuTutorial mt = FindObjectOfType<MenuTutorial>();
                    if (mt.Active) {
                        mt.MapContainer.localPosition = new Vector3(mt.MapContainer.localPosition.x, mt.MapContainer.localPosition.y, -0.01f);
                        mt.Next();
                        tk2dUIScrollableArea area = mt.MapContainer.GetComponent<tk2dUIScrollableArea>();
                        area.allowScrollWheel = true;
                        area.allowSwipeScrolling = true;
                    }

                    // Opens the pre-game shop and stores this level's design file and number on
                    // the play button.
                    Model.PreGameShopWindow = PreGameShopWindowState.Shown;
                    PlayButton.FileName = levelDesignFile;
                    PlayButton.Level = _levelNum;
                }
            }
        };
    }

    /// <summary>
    /// Re-evaluates the paywall state from the current Paywall value without rebuilding the button
    /// or adding handlers.
    /// </summary>
    public void CheckPaywallLock() {
        PaywallLockObj.SetActive(_paywallLock && (_levelNum > UserController.NetworkModel.Paywall));
        LevelBackground.color = (_levelNum > UserController.NetworkModel.ProgressLocation) ? new Color(0.2f, 0.1f, 0.1f) // if new level - dark red tint
            : ((_paywallLock && (_levelNum > UserController.NetworkModel.Paywall)) ? new Color(0.4f, 0.4f, 0.7f) // else - if paywalled - blue tint
            : Color.white); // else - completed - white ( normal )
        Borders.color = (_levelNum > UserController.NetworkModel.ProgressLocation) ? new Color(0.6f, 0.2f, 0.1f) // if new level - bright red border
            : ((_paywallLock && (_levelNum > UserController.NetworkModel.Paywall)) ? new Color(0.15f, 0.2f, 0.75f) // else - if paywalled - blue border
            : Color.white); // else - completed - white ( normal )
    }
}
