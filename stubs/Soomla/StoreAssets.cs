// Stand-in for the Soomla Store plug-in: the catalogue types a game's store assets are made of.
using System.Collections.Generic;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualGood[] GetGoods();
        VirtualCategory[] GetCategories();
    }

    public class PurchasableVirtualItem
    {
        public string ItemId;
        public PurchaseType PurchaseType;
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
    }

    public class SingleUseVG : VirtualGood
    {
        /// <summary>
        /// The name and description are dropped here, unlike Soomla, which keeps them on the item.
        /// </summary>
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
        {
            ItemId = itemId;
            PurchaseType = purchaseType;
        }
    }

    public class EquippableVG : VirtualGood
    {
    }

    public class UpgradeVG : VirtualGood
    {
    }

    public class VirtualCurrency
    {
    }

    public class VirtualCurrencyPack
    {
    }

    public class VirtualCategory
    {
        public VirtualCategory(string name, List<string> goodItemIds)
        {
        }
    }

    public class PurchaseType
    {
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;

        /// <summary>
        /// The price is dropped here, unlike Soomla, which keeps it.
        /// </summary>
        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
        }
    }
}
