/*
 * Coordinates the scene-selection screen between the scene menu, the coin-purchase menu, the coin
 * store and saved data. Start loads music options, saved scene ownership and the player's coins,
 * writes prices from Settings into the scene labels, then registers callbacks and opens the scene
 * menu. Buying a scene compares its price with the shown coin count; with enough coins it deducts
 * them, saves player data, marks the scene owned and saves scene data, otherwise it switches to
 * the coin menu. A successful coin purchase adds coins and saves, and Back or Go saves the
 * selected scene before loading another level.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Soomla.Store.Example;

public class SceneSelectionController : MonoBehaviour
{

    [SerializeField]
    LevelLoader levelLoader;

    [SerializeField]
    SceneItemsController sceneItemsController;

    [SerializeField]
    PurchaseCoinsMenu purchaseCoinsMenu;

    [SerializeField]
    TextCountController coins;

    /// <summary>
    /// Changed by the selection callbacks and written to disk only by SaveSceneData, on purchase,
    /// Back or Go.
    /// </summary>
    private SceneItems selectedScene;

    [SerializeField]
    private Settings settings;

    [SerializeField]
    private Button goButton;

    /// <summary>
    /// Holds the coin total that SetCountCount changes and SavePlayerData writes; the on-screen
    /// counter is kept equal to it by LoadPlayerData and SetCoinsCount.
    /// </summary>
    PlayerData playerData;

    [SerializeField]
    CoinsPurchaseController coinsPurchaseController;

    // Use this for initialization
    void Start()
    {
        // Scene data loads before prices are written and before callbacks are registered, since
        // the purchase handlers read prices back from the labels set in UpdateScenePrices.
        LoadOptionsData();
        LoadSceneData();
        LoadPlayerData();
        UpdateScenePrices();

        RegisterSceneItemsCallback();
        RegisterPurchaseCoinsCallback();
        RegisterCoinsPurchaseControllerCallbacks();
        sceneItemsController.ShowMenu(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape goes through the same path as the back button, so it closes the coin menu first
        // when that menu is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonSelected();
        }
    }

    void UpdateScenePrices()
    {
        sceneItemsController.SetScenePrice(SceneItems.Lawn, settings.LawnScenePrice);
        sceneItemsController.SetScenePrice(SceneItems.City, settings.CityScenePrice);
        sceneItemsController.SetScenePrice(SceneItems.Dessert, settings.DessertScenePrice);
    }
    #region SCENE_SELECTION_CALLBACK

    /// <summary>
    /// Each scene gets one selection callback and one purchase callback on SceneItemsController.
    /// </summary>
    void RegisterSceneItemsCallback()
    {
        sceneItemsController.RegisterCallback(SceneItems.Lawn, OnSceneItemLawnSelected, false);
        sceneItemsController.RegisterCallback(SceneItems.City, OnSceneItemCitySelected, false);
        sceneItemsController.RegisterCallback(SceneItems.Dessert, OnSceneItemDessertSelected, false);
        sceneItemsController.RegisterCallback(SceneItems.Lawn, OnSceneItemLawnPurchaseSelected, true);
        sceneItemsController.RegisterCallback(SceneItems.City, OnSceneItemCityPurchaseSelected, true);
        sceneItemsController.RegisterCallback(SceneItems.Dessert, OnSceneItemDessertPurchaseSelected, true);
    }

    public void OnSceneItemLawnSelected()
    {
        selectedScene = SceneItems.Lawn;
    }

    public void OnSceneItemCitySelected()
    {
        selectedScene = SceneItems.City;
    }

    public void OnSceneItemDessertSelected()
    {
        selectedScene = SceneItems.Dessert;
    }

    /// <summary>
    /// With 800 coins and a price of 500 the balance is 300, so 500 is deducted and the scene is
    /// bought. With 400 coins the balance is -100, so the scene menu closes and the coin menu
    /// opens. Player data is saved before the scene is marked owned and scene data is saved. The
    /// City and Dessert handlers follow the same steps.
    /// </summary>
    public void OnSceneItemLawnPurchaseSelected()
    {
        int price = sceneItemsController.GetScenePrice(SceneItems.Lawn);
        int balanceCoins = coins.GetCount() - price;
        if (balanceCoins >= 0)
        {
            SetCoinsCount(price, false);
            SavePlayerData();
            sceneItemsController.SetItemPurchased(SceneItems.Lawn, true);
            SaveSceneData();
        }
        else
        {
            sceneItemsController.ShowMenu(false);
            purchaseCoinsMenu.ShowMenu(true);
        }
    }

    public void OnSceneItemCityPurchaseSelected()
    {
        int price = sceneItemsController.GetScenePrice(SceneItems.City);
        int balanceCoins = coins.GetCount() - price;
        if (balanceCoins >= 0)
        {
            SetCoinsCount(price, false);
            SavePlayerData();
            sceneItemsController.SetItemPurchased(SceneItems.City, true);
            SaveSceneData();
        }
        else
        {
            sceneItemsController.ShowMenu(false);
            purchaseCoinsMenu.ShowMenu(true);
        }
    }

    public void OnSceneItemDessertPurchaseSelected()
    {
        int price = sceneItemsController.GetScenePrice(SceneItems.Dessert);
        int balanceCoins = coins.GetCount() - price;
        if (balanceCoins >= 0)
        {
            SetCoinsCount(price, false);
            SavePlayerData();
            sceneItemsController.SetItemPurchased(SceneItems.Dessert, true);
            SaveSceneData();
        }
        else
        {
            sceneItemsController.ShowMenu(false);
            purchaseCoinsMenu.ShowMenu(true);
        }
    }

    #endregion

    #region COINS_CONTROLLER_CALLBACK
    private void RegisterCoinsPurchaseControllerCallbacks()
    {
        coinsPurchaseController.RegisterPurchaseCoinsCallback(CoinsPurchaseSucceededCallback);
    }

    /// <summary>
    /// Adds the bought amount both to the coin menu's shown total and to the player's stored total,
    /// then saves. For example, a menu showing 300 after a 1000-coin purchase shows 1300.
    /// </summary>
    public void CoinsPurchaseSucceededCallback(int coins)
    {
        int totalCoins = purchaseCoinsMenu.GetCount(PurchaseCoinsMenuOptions.Coins, false);
        purchaseCoinsMenu.SetCount(PurchaseCoinsMenuOptions.Coins, totalCoins + coins, false);
        SetCoinsCount(coins, true);
        SavePlayerData();
    }

    #endregion

    #region PURCHASE_COINS_CALLBACK

    /// <summary>
    /// Runs as the coin menu's init callback. It shows the current coins and, for each of the four
    /// bags, the coin amount from Settings and the string saved in PlayerPrefs under that bag's key
    /// from CoinsPurchaseController.
    /// </summary>
    void UpdateCoinsMenu()
    {
        purchaseCoinsMenu.SetCount(PurchaseCoinsMenuOptions.Coins, coins.GetCount(), false);

        // COIN BAG 1
        purchaseCoinsMenu.SetCount(PurchaseCoinsMenuOptions.CoinBag1, settings.Coinbag1Coins, false);
        purchaseCoinsMenu.SetText(PurchaseCoinsMenuOptions.CoinBag1, PlayerPrefs.GetString(CoinsPurchaseController.COIN_BAG_1), true);

        // COIN BAG 2
        purchaseCoinsMenu.SetCount(PurchaseCoinsMenuOptions.CoinBag2, settings.Coinbag2Coins, false);
        purchaseCoinsMenu.SetText(PurchaseCoinsMenuOptions.CoinBag2, PlayerPrefs.GetString(CoinsPurchaseController.COIN_BAG_2), true);

        // COIN BAG 3
        purchaseCoinsMenu.SetCount(PurchaseCoinsMenuOptions.CoinBag3, settings.Coinbag3Coins, false);
        purchaseCoinsMenu.SetText(PurchaseCoinsMenuOptions.CoinBag3, PlayerPrefs.GetString(CoinsPurchaseController.COIN_BAG_3), true);

        // COIN BAG 4
        purchaseCoinsMenu.SetCount(PurchaseCoinsMenuOptions.CoinBag4, settings.Coinbag4Coins, false);
        purchaseCoinsMenu.SetText(PurchaseCoinsMenuOptions.CoinBag4, PlayerPrefs.GetString(CoinsPurchaseController.COIN_BAG_4), true);
    }

    /// <summary>
    /// Registers menu options by their integer enum values, together with the init callback that
    /// fills the menu.
    /// </summary>
    private void RegisterPurchaseCoinsCallback()
    {
        purchaseCoinsMenu.RegisterCallback((int)PurchaseCoinsMenuOptions.CoinBag1, OnPurchaseCoinsMenuCoinBag1Selected);
        purchaseCoinsMenu.RegisterCallback((int)PurchaseCoinsMenuOptions.CoinBag2, OnPurchaseCoinsMenuCoinBag2Selected);
        purchaseCoinsMenu.RegisterCallback((int)PurchaseCoinsMenuOptions.CoinBag3, OnPurchaseCoinsMenuCoinBag3Selected);
        purchaseCoinsMenu.RegisterCallback((int)PurchaseCoinsMenuOptions.CoinBag4, OnPurchaseCoinsMenuCoinBag4Selected);
        purchaseCoinsMenu.RegisterCallback((int)PurchaseCoinsMenuOptions.OkButton, OnPurchaseCoinsMenuOkSelected);

        purchaseCoinsMenu.RegisterInitCallback(UpdateCoinsMenu);
    }

    /// <summary>
    /// Each bag button passes its own fixed product identifier to the coin store; credited coins
    /// arrive later through CoinsPurchaseSucceededCallback.
    /// </summary>
    public void OnPurchaseCoinsMenuCoinBag1Selected()
    {
        coinsPurchaseController.BuyCoins("coins_1000");
    }

    public void OnPurchaseCoinsMenuCoinBag2Selected()
    {
        coinsPurchaseController.BuyCoins("coins_5000");
    }

    public void OnPurchaseCoinsMenuCoinBag3Selected()
    {
        coinsPurchaseController.BuyCoins("coins_12000");
    }

    public void OnPurchaseCoinsMenuCoinBag4Selected()
    {
        coinsPurchaseController.BuyCoins("coins_25000");
    }

    /// <summary>
    /// Saves coins, then hands the screen back from the coin menu to the scene menu.
    /// </summary>
    public void OnPurchaseCoinsMenuOkSelected()
    {
        SavePlayerData();
        purchaseCoinsMenu.ShowMenu(false);
        sceneItemsController.ShowMenu(true);
    }

    #endregion

    /// <summary>
    /// Backing out of an open coin menu only returns to the scene menu; otherwise the selection is
    /// saved and the vehicle selection level loads.
    /// </summary>
    public void OnBackButtonSelected()
    {
        if (purchaseCoinsMenu.IsOpen)
        {
            OnPurchaseCoinsMenuOkSelected();
        }
        else
        {
            SaveSceneData();
            levelLoader.LoadLevel(Level.VehicleSelection, true);
        }
    }

    public void OnGoSelected()
    {
        SaveSceneData();
        levelLoader.LoadLevel(Level.MainScene, true);
    }

    /// <summary>
    /// Background music follows the saved music option and stays off when no options are saved.
    /// </summary>
    public void LoadOptionsData()
    {
        OptionsData optionsData = null;
        if (DataManager.LoadOptionsData())
        {
            optionsData = DataManager.GetOptionsData();
            levelLoader.PlayBGM(optionsData.GetMusic());
        }
        else
        {
            levelLoader.PlayBGM(false);
        }
    }

    /// <summary>
    /// Without saved data the player starts with an empty collectible table and 0 coins. With saved
    /// data that has no CoinBag entry, the on-screen counter is left as it was.
    /// </summary>
    public void LoadPlayerData()
    {
        playerData = null;

        if (DataManager.LoadPlayerData())
        {
            playerData = DataManager.GetPlayerData();

            Dictionary<CollectibleType, int> collectibles = playerData.GetCollectiblesCount();

            if (collectibles.ContainsKey(CollectibleType.CoinBag))
            {
                coins.SetCount(collectibles[CollectibleType.CoinBag]);
            }
        }
        else
        {
            Debug.Log("Player data not found!");
            playerData = new PlayerData();
            playerData.SetCollectibleCount(new Dictionary<CollectibleType, int>());
            coins.SetCount(0);
        }
    }

    /// <summary>
    /// Any scene missing from the saved data is treated as not purchased. The selected scene, taken
    /// from the save or else from Settings.DefaultScene, is then marked owned and highlighted, so
    /// the default scene is always usable on a first run.
    /// </summary>
    public void LoadSceneData()
    {
        Dictionary<SceneItems, bool> sceneDetails;

        if (DataManager.LoadSceneData())
        {
            SceneData sceneData = DataManager.GetSceneData();

            sceneDetails = sceneData.GetSceneDetails();
            selectedScene = sceneData.GetSelectedScene();
        }
        else
        {
            Debug.Log("Load scene data failed");
            sceneDetails = new Dictionary<SceneItems, bool>();
            selectedScene = settings.DefaultScene;
        }

        SceneItems[] sceneArray = (SceneItems[])Enum.GetValues(typeof(SceneItems));
        foreach (SceneItems scene in sceneArray)
        {
            if (!sceneDetails.ContainsKey(scene))
                sceneDetails.Add(scene, false);

            sceneItemsController.SetItemPurchased(scene, sceneDetails[scene]);
        }

        sceneItemsController.SetDefaultPurchasedScene(selectedScene);
        goButton.interactable = true;
    }

    private void SavePlayerData()
    {
        Debug.Log("Saving player data..");
        DataManager.SetPlayerData(playerData);
        DataManager.SavePlayerData();
    }

    /// <summary>
    /// Adds coins when sumUp is true and subtracts them otherwise, creating a CoinBag entry at 0 if
    /// none exists. A result below zero is refused, leaving the display and the data unchanged;
    /// with 300 coins, subtracting 500 gives -200 and returns early.
    /// </summary>
    private void SetCoinsCount(int coins, bool sumUp)
    {
        Dictionary<CollectibleType, int> collectibles = playerData.GetCollectiblesCount();
        if (!collectibles.ContainsKey(CollectibleType.CoinBag))
        {
            collectibles.Add(CollectibleType.CoinBag, 0);
        }
        int totalCoins = collectibles[CollectibleType.CoinBag];
        if (sumUp)
        {
            totalCoins += coins;
        }
        else
        {
            totalCoins -= coins;
        }

        if (totalCoins < 0)
        {
            Debug.Log("Coins too low!");
            return;
        }

        Debug.Log("Setting coins count: " + totalCoins);
        this.coins.SetCount(totalCoins);
        collectibles[CollectibleType.CoinBag] = totalCoins;
        playerData.SetCollectibleCount(collectibles);
    }

    /// <summary>
    /// Builds a fresh snapshot of every scene's ownership from SceneItemsController plus the
    /// selected scene, replacing whatever was saved before.
    /// </summary>
    private void SaveSceneData()
    {
        Debug.Log("Saving scene data..");

        SceneData sceneData = new SceneData();
        List<SceneData.SceneDetails> sceneDetailsList = new List<SceneData.SceneDetails>();

        SceneItems[] sceneArray = (SceneItems[])Enum.GetValues(typeof(SceneItems));
        foreach (SceneItems scene in sceneArray)
        {
            sceneDetailsList.Add(new SceneData.SceneDetails(scene, sceneItemsController.IsScenePurchased(scene)));
        }

        sceneData.SetSelectedScene(selectedScene);
        sceneData.SetSceneDetailsList(sceneDetailsList);
        DataManager.SetSceneData(sceneData);
        DataManager.SaveSceneData();
    }
}
