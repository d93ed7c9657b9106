// Stand-in for the Soomla store (billing). It keeps the store assets and their goods and holds the store
// events, and it answers unpaid: nothing in it ever fires a purchase.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
		VirtualGood[] GetGoods();
	}

	public class VirtualCurrency
	{
	}

	public class VirtualCurrencyPack
	{
	}

	public class VirtualCategory
	{
	}

	public class MarketItem
	{
		public enum Consumable { CONSUMABLE }

		public string ProductId;
		public Consumable consumable;
		public double Price;

		public MarketItem(string productId, Consumable consumable, double price)
		{
			ProductId = productId;
			this.consumable = consumable;
			Price = price;
		}
	}

	public class PurchaseType
	{
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(MarketItem marketItem)
		{
			MarketItem = marketItem;
		}
	}

	public class PurchasableVirtualItem
	{
		public string ItemId;
		public PurchaseType PurchaseType;
	}

	public class VirtualGood : PurchasableVirtualItem
	{
	}

	public class LifetimeVG : VirtualGood
	{
		public string Name;
		public string Description;

		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}

	public static class SoomlaStore
	{
		public static IStoreAssets Assets;
		public static VirtualGood[] Goods;

		/// <summary>
		/// Here Initialize only keeps the assets and their goods and prints a line, unlike
		/// Soomla's, which also starts the platform's billing service; no purchase event fires
		/// unless raised by hand.
		/// </summary>
		public static void Initialize(IStoreAssets storeAssets)
		{
			Assets = storeAssets;
			Goods = storeAssets.GetGoods();
			Console.WriteLine("store: initialized with " + Goods.Length + " goods");
		}
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<string> OnUnexpectedErrorInStore = delegate { };
	}
}
