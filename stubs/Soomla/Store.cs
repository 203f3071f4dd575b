// Stand-in for the billing SDK (Soomla.Store): not rebuilt. It keeps the store assets and balances;
// its market answers every purchase unpaid, so no coins come unless a test raises the events itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {
	public interface IStoreAssets {
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public abstract class VirtualItem {
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId) {
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) {}
	}

	public class VirtualGood {
	}

	public class VirtualCategory {
	}

	public class PurchaseWithMarket {
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) {
			MarketItem = new MarketItem(productId, price);
		}
	}

	public class MarketItem {
		public string ProductId;
		public string MarketPriceAndCurrency;

		public MarketItem(string productId, double price) {
			ProductId = productId;
			MarketPriceAndCurrency = "$" + price;
		}
	}

	public class VirtualCurrencyPack : VirtualItem {
		public PurchaseWithMarket PurchaseType;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseWithMarket purchaseType) : base(name, description, itemId) {
			PurchaseType = purchaseType;
		}
	}

	public static class StoreEvents {
		public static Action OnSoomlaStoreInitialized = delegate {};
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate {};
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate {};
	}

	public static class SoomlaStore {
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets) {
			assets = storeAssets;
			StoreEvents.OnSoomlaStoreInitialized();
		}
	}

	public class VirtualItemNotFoundException : Exception {
		public VirtualItemNotFoundException(string itemId) : base("Virtual item was not found when searching with itemId=" + itemId) {}
	}

	public static class StoreInventory {
		static Dictionary<string, int> balances = new Dictionary<string, int>();

		public static void BuyItem(string itemId) {
			VirtualCurrencyPack pack = null;
			if(SoomlaStore.assets != null) {
				foreach(VirtualCurrencyPack p in SoomlaStore.assets.GetCurrencyPacks()) {
					if(p.ItemId == itemId) pack = p;
				}
			}
			if(pack == null) throw new VirtualItemNotFoundException(itemId);
			// The market of this stand-in never takes payment: the purchase ends unpaid.
			Debug.Log("Billing: purchase of " + pack.PurchaseType.MarketItem.ProductId + " not paid");
		}

		/// <summary>
		/// Nothing in this stub writes balances, so every balance reads 0, unlike Soomla, which
		/// returns the stored balance.
		/// </summary>
		public static int GetItemBalance(string itemId) {
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}
	}
}
