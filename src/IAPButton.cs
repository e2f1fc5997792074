/*
 * Starts a premium-currency purchase when its button is clicked. It first shows either the menu or
 * the gameplay please-wait message, depending on IsGameplay.
 */
using UnityEngine;
using Soomla.Store;

public class IAPButton : View<MainMenuViewModel> {

    public tk2dUIItem IapButtonUiItem;
    public tk2dTextMesh PriceTextMesh;
    public string ItemId;
    public bool IsGameplay;

    public override void Bind() {
    }

    void Start() {
        base.Start();
        // The click handler is attached only if the store was already initialized at Start;
        // otherwise the button never reacts.
        if (InitGame.SoomlaInitialized) {
            IapButtonUiItem.OnClick += () => {
                if (!this.IsGameplay) {
                    Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
                }
                else {
                    GameplayPleaseWaitMessage.Instance.Show();
                }
                Debug.Log(SoomlaAssets.GetID(ItemId) + " " + ItemId);
                // ItemId is mapped to a store id through SoomlaAssets.GetID before the purchase
                // request is sent.
                Assets.Scripts.Base.Network.GameNetworkController.BuyPremiumCurrency(SoomlaAssets.GetID(ItemId));
            };
        }
    }
}
