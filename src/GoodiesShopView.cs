/*
 * Drives the goodies shop panel from MainMenuViewModel state and hides the please-wait message
 * when a store purchase ends. One binding plays the panel's Animator triggers as the window state
 * changes. A second binding sets the depth of three tab buttons and slides the current tab's
 * content container into view. Start adds three Soomla StoreEvents handlers and OnDestroy removes
 * them. Each handler ends in HidePleaseWaitMessage, which only writes
 * Model.PleaseWaitMessageWindow, so a cancelled, successful or failed purchase all hide the wait
 * panel that other code showed.
 */
using Assets.Scripts.Base;
using UnityEngine;
using Soomla.Store;

public class GoodiesShopView : View<MainMenuViewModel>
{
    /// <summary>
    /// Tab buttons whose z depth is rewritten on every tab change; their x and y are kept as they
    /// are.
    /// </summary>
    public tk2dUIItem LivesTab;
    public tk2dUIItem CoinsTab;
    public tk2dUIItem PremiumTab;
    /// <summary>
    /// Content containers, one per tab; only the current tab's container sits at y 0, and the
    /// others are parked at y 50 with x and z unchanged.
    /// </summary>
    public Transform LivesContainer;
    public Transform CoinsContainer;
    public Transform PremiumContainer;

    public override void Bind()
    {
        // Any state other than Hidden plays GoDown, so a new GoodiesShopState value would lower
        // the panel too. The Animator is looked up on each change rather than cached.
        ViewBindings.BindProperty(this, () => Model._GoodiesShopWindowProperty,
                                  state =>
                                  {
                                      if (state == GoodiesShopState.Hidden)
                                      {
                                          gameObject.GetComponent<Animator>()
                                              .SetTrigger("GoUp");
                                      }
                                      else
                                      {
                                          gameObject.GetComponent<Animator>()
                                              .SetTrigger("GoDown");
                                      }
                                  });
        // The current tab always gets z -0.02, a tab next to it -0.01 and the far tab 0. Coins
        // counts as the middle tab, so when Coins is selected both Lives and Premium sit at -0.01.
        ViewBindings.BindProperty(this,
                                  () => Model._GoodiesShopCurrentTabProperty,
                                  state =>
                                  {
                                      // A tab state outside these three cases leaves all tab
                                      // depths unchanged, and all three containers below then move
                                      // to y 50.
                                      switch (state)
                                      {
                                          case GoodiesShopTabsState.Lives:
                                              // x and y are read back from the current local
                                              // position, so only the depth changes.
                                              LivesTab.transform
                                                      .localPosition =
                                                  new Vector3(LivesTab
                                                                  .transform
                                                                  .localPosition
                                                                  .x,
                                                              LivesTab
                                                                  .transform
                                                                  .localPosition
                                                                  .y, -0.02f);
                                              CoinsTab.transform
                                                      .localPosition =
                                                  new Vector3(CoinsTab
                                                                  .transform
                                                                  .localPosition
                                                                  .x,
                                                              CoinsTab
                                                                  .transform
                                                                  .localPosition
                                                                  .y, -0.01f);
                                              PremiumTab.transform
                                                        .localPosition =
                                                  new Vector3(PremiumTab
                                                                  .transform
                                                                  .localPosition
                                                                  .x,
                                                              PremiumTab
                                                                  .transform
                                                                  .localPosition
                                                                  .y, -0f);
                                              break;
                                          case GoodiesShopTabsState.Coins:
                                              LivesTab.transform
                                                      .localPosition =
                                                  new Vector3(LivesTab
                                                                  .transform
                                                                  .localPosition
                                                                  .x,
                                                              LivesTab
                                                                  .transform
                                                                  .localPosition
                                                                  .y, -0.01f);
                                              CoinsTab.transform
                                                      .localPosition =
                                                  new Vector3(CoinsTab
                                                                  .transform
                                                                  .localPosition
                                                                  .x,
                                                              CoinsTab
                                                                  .transform
                                                                  .localPosition
                                                                  .y, -0.02f);
                                              PremiumTab.transform
                                                        .localPosition =
                                                  new Vector3(PremiumTab
                                                                  .transform
                                                                  .localPosition
                                                                  .x,
                                                              PremiumTab
                                                                  .transform
                                                                  .localPosition
                                                                  .y, -0.01f);
                                              break;
                                          case GoodiesShopTabsState.Premium:
                                              LivesTab.transform
                                                      .localPosition =
                                                  new Vector3(LivesTab
                                                                  .transform
                                                                  .localPosition
                                                                  .x,
                                                              LivesTab
                                                                  .transform
                                                                  .localPosition
                                                                  .y, -0.0f);
                                              CoinsTab.transform
                                                      .localPosition =
                                                  new Vector3(CoinsTab
                                                                  .transform
                                                                  .localPosition
                                                                  .x,
                                                              CoinsTab
                                                                  .transform
                                                                  .localPosition
                                                                  .y, -0.01f);
                                              PremiumTab.transform
                                                        .localPosition =
                                                  new Vector3(PremiumTab
                                                                  .transform
                                                                  .localPosition
                                                                  .x,
                                                              PremiumTab
                                                                  .transform
                                                                  .localPosition
                                                                  .y, -0.02f);
                                              break;
                                      }
                                                  // These three assignments run after the switch for
                                                  // every state. Example: with state Coins,
                                                  // LivesContainer goes to y 50, CoinsContainer to y 0
                                                  // and PremiumContainer to y 50.
                                                  LivesContainer.localPosition = state == GoodiesShopTabsState.Lives ? new Vector3(LivesContainer.localPosition.x, 0, LivesContainer.localPosition.z) : new Vector3(LivesContainer.localPosition.x, 50, LivesContainer.localPosition.z);
                                                  CoinsContainer.localPosition = state == GoodiesShopTabsState.Coins ? new Vector3(CoinsContainer.localPosition.x, 0, CoinsContainer.localPosition.z) : new Vector3(CoinsContainer.localPosition.x, 50, CoinsContainer.localPosition.z);
                                                  PremiumContainer.localPosition = state == GoodiesShopTabsState.Premium ? new Vector3(PremiumContainer.localPosition.x, 0, PremiumContainer.localPosition.z) : new Vector3(PremiumContainer.localPosition.x, 50, PremiumContainer.localPosition.z);
                                  });
    }

    /// <summary>
    /// StoreEvents is reached through the type, so its events keep these handlers beyond this
    /// view's life. Removing them here stops callbacks from writing to the Model of a destroyed
    /// view, and the three removals must match the three additions in Start.
    /// </summary>
    private void OnDestroy()
    {
        StoreEvents.OnMarketPurchaseCancelled -= HidePleaseWaitMessage;
        StoreEvents.OnItemPurchased -= HidePleaseWaitMessageOnSuccess;
        StoreEvents.OnUnexpectedStoreError -= HidePleaseWaitMessageOnFail;
        // The base class's OnDestroy still runs after the handlers are removed.
        base.OnDestroy();
    }

    /// <summary>
    /// Handlers are added here and removed in OnDestroy, so they exist only while this component is
    /// alive; base.Start() then continues the base startup.
    /// </summary>
    private void Start()
    {
        StoreEvents.OnMarketPurchaseCancelled += HidePleaseWaitMessage;
        StoreEvents.OnItemPurchased += HidePleaseWaitMessageOnSuccess;
        StoreEvents.OnUnexpectedStoreError += HidePleaseWaitMessageOnFail;
        base.Start();
    }

    /// <summary>
    /// Adapter for OnItemPurchased: the item and payload are ignored, so any successful purchase
    /// hides the wait panel.
    /// </summary>
    private void HidePleaseWaitMessageOnSuccess(PurchasableVirtualItem vItem, string payload)
    {
        HidePleaseWaitMessage();
    }

    /// <summary>
    /// Adapter for OnUnexpectedStoreError; the error code is not inspected, so every store error is
    /// handled the same way.
    /// </summary>
    private void HidePleaseWaitMessageOnFail(int Error)
    {
        HidePleaseWaitMessage();
    }

    /// <summary>
    /// The optional item parameter lets this method subscribe directly to OnMarketPurchaseCancelled
    /// and also be called with no arguments from the two adapters. Only the wait-panel state
    /// changes; the shop window and the current tab stay as they were.
    /// </summary>
    private void HidePleaseWaitMessage(PurchasableVirtualItem vItem = null)
    {
        Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
    }
}
