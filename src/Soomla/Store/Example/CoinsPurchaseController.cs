/*
 * Sets up the in-app store for buying coin bags and keeps a displayable price string for each bag
 * in PlayerPrefs. Awake seeds each bag's price from Settings only when its key is missing. Start
 * subscribes to store events and initializes SoomlaStore. A finished market refresh overwrites the
 * stored strings with the market's own price text. When a currency balance changes, the amount
 * added is passed to the registered callbacks.
 */
using System;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

namespace Soomla.Store.Example{
  public class CoinsPurchaseController : MonoBehaviour{
    [SerializeField] private Settings settings;
    public static string COIN_BAG_1 = "CoinBag1";
    public static string COIN_BAG_2 = "CoinBag2";
    public static string COIN_BAG_3 = "CoinBag3";
    public static string COIN_BAG_4 = "CoinBag4";
    private List<PURCHASE_COINS_SUCCEEDED_CALLBACK> purchaseCoinsCallbacks;
    /// <summary>
    /// Only the first instance to wake is stored; later instances leave it unchanged.
    /// </summary>
    private static CoinsPurchaseController instance;

    private void SoomlaAwake(){
      if(instance == null){
        instance = this;
      }
      // Each default is the currency symbol followed by the Settings price and is written only
      // when absent, so prices stored by a market refresh survive later launches.
      if(!PlayerPrefs.HasKey(COIN_BAG_1)){
        PlayerPrefs.SetString(COIN_BAG_1, settings.DefaultCurrencySymbol+settings.Coinbag1Price);
      }
      if(!PlayerPrefs.HasKey(COIN_BAG_2)){
        PlayerPrefs.SetString(COIN_BAG_2, settings.DefaultCurrencySymbol+settings.Coinbag2Price);
      }
      if(!PlayerPrefs.HasKey(COIN_BAG_3)){
        PlayerPrefs.SetString(COIN_BAG_3, settings.DefaultCurrencySymbol+settings.Coinbag3Price);
      }
      if(!PlayerPrefs.HasKey(COIN_BAG_4)){
        PlayerPrefs.SetString(COIN_BAG_4, settings.DefaultCurrencySymbol+settings.Coinbag4Price);
      }
    }
    private void SoomlaUpdate () {
      
    }
    private void SoomlaStart () {
      StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
      StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;
      StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
      SoomlaStore.Initialize(new InAppPurchaseAssets());
    }

    public void onSoomlaStoreInitialized() {
    }

    private void Awake(){
      SoomlaAwake();
    }

    private void Start(){
      SoomlaStart();
    }

    public void RegisterPurchaseCoinsCallback(PURCHASE_COINS_SUCCEEDED_CALLBACK callback){
      purchaseCoinsCallbacks = new List<PURCHASE_COINS_SUCCEEDED_CALLBACK>();
      purchaseCoinsCallbacks.Add(callback);
    }

    public void BuyCoins(string item_id)
    {
      try{
        // A failed purchase is logged with the current balance of the "coins" item and is not
        // rethrown, so the caller gets no error.
        StoreInventory.BuyItem(item_id);
      }
      catch (Exception e)
      {
        Debug.Log("SOOMLA/UNITY excepton : " + e.Message + " soomla coins : " + StoreInventory.GetItemBalance("coins"));
      }
    }



    public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded){
      // The handler stays subscribed after its scene is unloaded.
      if(this == null) return;
      if(purchaseCoinsCallbacks != null){
        foreach(PURCHASE_COINS_SUCCEEDED_CALLBACK callback in purchaseCoinsCallbacks){
          Debug.Log("Purchased! calling callbacks!");
          callback(amountAdded);
        }
      }
    }
    
    public void onMarketItemsRefreshFinished(List<MarketItem> marketItems){
      foreach(MarketItem item in marketItems){
        // Product ids are compared exactly against these lowercase store ids; items with any other
        // id are skipped.
        if(item.ProductId == "coinbag1"){
          PlayerPrefs.SetString(COIN_BAG_1,item.MarketPriceAndCurrency);
        }
        else if(item.ProductId == "coinbag2"){
          PlayerPrefs.SetString(COIN_BAG_2,item.MarketPriceAndCurrency);
        }
        else if(item.ProductId == "coinbag3"){
          PlayerPrefs.SetString(COIN_BAG_3,item.MarketPriceAndCurrency);
        }
        else if(item.ProductId == "coinbag4"){
          PlayerPrefs.SetString(COIN_BAG_4,item.MarketPriceAndCurrency);
        }
      }
    }
  }

}
