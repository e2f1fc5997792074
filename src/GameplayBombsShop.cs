/*
 * In-game shop window that pauses the game while shown and displays the player's premium coin
 * balance. A static Instance points at the live window.
 */
using UnityEngine;

public class GameplayBombsShop : GameplayWindowControllerBase
{
    #region Private vars
    
    private static GameplayBombsShop _instance;
    
    #endregion

    #region Public vars
    public tk2dUIItem _BackButton;
    public tk2dTextMesh _SmLeftText;

    #endregion

    #region Properties
    
    public static GameplayBombsShop Instance
    {
        get
        {
            return _instance;
        }
    }    
    #endregion

    #region Unity events

    void Awake()
    {
        base.Awake();
        _instance = this;
        
        // Back is ignored while the pause menu or goodies shop is open on top.
        _BackButton.OnClick += () =>
        {
            if(PauseMenu.Instance.IsShown || GameplayGoodiesShop.Instance.IsShown)
            {
                return;
            }

            Hide();
        };
    }

    void OnDestroy()
    {
        _instance = null;
    }
    #endregion

    #region API

    public void Show()
    {
        base.Show();
        Time.timeScale = 0;
        UpdateLabels();
    }

    public void Hide()
    {
        base.Hide();
        // Sets the scale to 1 rather than restoring a saved value.
        Time.timeScale = 1;
    }
    
    #endregion

    #region Methods

    public void UpdateLabels()
    {
        // Format "D" prints the whole number as plain digits, e.g. 1500 as "1500".
        _SmLeftText.text = UserController.NetworkModel.PremiumCoins.ToString("D");
    }    
    #endregion
}
