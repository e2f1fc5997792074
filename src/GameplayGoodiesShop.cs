/*
 * Runs the gameplay goodies shop window. The back button closes it. It also clears the gameplay
 * please-wait message when a store purchase succeeds, is cancelled, or fails with an unexpected
 * error. Awake sets the static instance and subscribes to the static store events, and OnDestroy
 * reverses both.
 */
using UnityEngine;
using Soomla.Store;

public class GameplayGoodiesShop : GameplayWindowControllerBase {
    public tk2dUIItem _BackButton;

    static GameplayGoodiesShop _instance;
    public static GameplayGoodiesShop Instance { get { return _instance; } }

    // Use this for initialization
    void Awake() {
        base.Awake();
        _instance = this;

        _BackButton.OnClick += Hide;
        StoreEvents.OnMarketPurchaseCancelled += HidePleaseWaitMessage;
        StoreEvents.OnItemPurchased += HidePleaseWaitMessageOnSuccess;
        StoreEvents.OnUnexpectedStoreError += HidePleaseWaitMessageOnFail;
    }

    void Start() {
        V4VCButton.CheckIfAvailable();
    }

    void HidePleaseWaitMessageOnSuccess(PurchasableVirtualItem vItem, string payload) {
        HidePleaseWaitMessage();
    }

    /// <summary>
    /// Declared with new, so this hides the base Hide rather than overriding it. A call made
    /// through a GameplayWindowControllerBase reference skips these label refreshes and only moves
    /// the window.
    /// </summary>
    public new void Hide() {
        GameplayBombsShop.Instance.UpdateLabels();
        ReviveMenu.Instance.UpdateLabels();
        base.Hide();
    }

    void HidePleaseWaitMessage(PurchasableVirtualItem vItem = null) {
        GameplayPleaseWaitMessage.Instance.Hide();
        GameplayBombsShop.Instance.UpdateLabels();
    }

    void HidePleaseWaitMessageOnFail(int Error) {
        HidePleaseWaitMessage();
    }

    /// <summary>
    /// The store events are static, so they must be unsubscribed here or they would keep calling
    /// into a destroyed window.
    /// </summary>
    void OnDestroy() {
        _instance = null;
        StoreEvents.OnMarketPurchaseCancelled -= HidePleaseWaitMessage;
        StoreEvents.OnItemPurchased -= HidePleaseWaitMessageOnSuccess;
        StoreEvents.OnUnexpectedStoreError -= HidePleaseWaitMessageOnFail;
    }
}
