using System;

namespace Soomla.Store.Example
{
    public class InAppPurchaseAssets : IStoreAssets
    {
        /** Static Final Members **/

        public const String PID_COINS_1000 = "coinbag1";
        public const String PID_COINS_5000 = "coinbag2";
        public const String PID_COINS_12000 = "coinbag3";
        public const String PID_COINS_25000 = "coinbag4";

        // this is the virtual item's itemId as defined in the application.
        public const String IID_COINS_1000 = "coins_1000";
        public const String IID_COINS_5000 = "coins_5000";
        public const String IID_COINS_12000 = "coins_12000";
        public const String IID_COINS_25000 = "coins_25000";

        /// <summary>
        /// Every pack below credits this one currency id.
        /// </summary>
        public const String CURRENCY_ITEM_ID = "coins";

        public const String PACK_PRODUCT_ID_1000 = "coinbag1";

        public const String PACK_PRODUCT_ID_5000 = "coinbag2";

        public const String PACK_PRODUCT_ID_12000 = "coinbag3";

        public const String PACK_PRODUCT_ID_25000 = "coinbag4";

        //We initialize all of our virtual currencies.

        //coins currency
        public static VirtualCurrency COINS_CURRENCY = new VirtualCurrency(
            "Coins",
            "", // Currency description.
            CURRENCY_ITEM_ID
            );

        //We initialize all of our virtual currency packs.

        //coin pack 1000: a pack of 1000 coins.
        public static VirtualCurrencyPack COIN_PACK_1000 = new VirtualCurrencyPack(
            "1000 Coins", // Name
            "Buy 1000 coins", // Description
            IID_COINS_1000,
            1000, // Number of currencies in the pack
            CURRENCY_ITEM_ID, // The currency associated with this pack
            new PurchaseWithMarket(PACK_PRODUCT_ID_1000, 1)); //PurchaseType

        //coin pack 5000: a pack of 5000 coins.
        public static VirtualCurrencyPack COIN_PACK_5000 = new VirtualCurrencyPack(
            "5000 Coins", // Name
            "Buy 5000 coins", // Description
            IID_COINS_5000,
            5000, // Number of currencies in the pack
            CURRENCY_ITEM_ID, // The currency associated with this pack
            new PurchaseWithMarket(PACK_PRODUCT_ID_5000, 4)); //PurchaseType

        //coin pack 12000: a pack of 12000 coins.
        public static VirtualCurrencyPack COIN_PACK_12000 = new VirtualCurrencyPack(
            "12000 Coins", // Name
            "Buy 12000 coins", // Description
            IID_COINS_12000,
            12000, // Number of currencies in the pack
            CURRENCY_ITEM_ID, // The currency associated with this pack
            new PurchaseWithMarket(PACK_PRODUCT_ID_12000, 7)); //PurchaseType

        //coin pack 25000: a pack of 25000 coins.
        public static VirtualCurrencyPack COIN_PACK_25000 = new VirtualCurrencyPack(
            "25000 Coins", // Name
            "Buy 25000 coins", // Description
            IID_COINS_25000,
            25000, // Number of currencies in the pack
            CURRENCY_ITEM_ID, // The currency associated with this pack
            new PurchaseWithMarket(PACK_PRODUCT_ID_25000, 50)); //PurchaseType

        /** IStoreAssets Implementation **/

        public int GetVersion()
        {
            // Store asset version the store uses to compare saved asset data.
            return 0;
        }

        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[] { 
                COINS_CURRENCY };
        }

        public VirtualGood[] GetGoods()
        {
            return new VirtualGood[] {};
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            // Each pack listed here must reference a currency returned by GetCurrencies.
            return new VirtualCurrencyPack[] {
                COIN_PACK_1000,
                COIN_PACK_5000,
                COIN_PACK_12000,
                COIN_PACK_25000
        };
        }

        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[] { };
        }
    }
}
