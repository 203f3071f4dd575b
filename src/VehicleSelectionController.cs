/*
 * Drives the vehicle selection screen. It shows one vehicle at a time from a serialized list and
 * lets the player recolor it, buy it and its guns with coins, buy ammunition packs, and buy more
 * coins through a purchase controller. Start loads options, vehicle and player data in that order,
 * wires every menu's callbacks to handler methods here, and shows the guns menu. Ownership state
 * lives in the PurchaseItem and GunsMenu widgets, keyed by the vehicle name cast to int. Coin and
 * ammo counts live in the shared playerData dictionary and are mirrored into TextCountController
 * labels, and every purchase writes through to DataManager at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class VehicleSelectionController : MonoBehaviour
{
    //Player data
    private PlayerData playerData = null;

    [SerializeField]
    private LevelLoader levelLoader;

    /// <summary>
    /// Order matters: list positions drive left and right browsing, and vehicleSelectionPointer
    /// indexes into this list.
    /// </summary>
    [SerializeField]
    private List<Vehicle> vehiclesList;
    /// <summary>
    /// Index of the shown vehicle in vehiclesList. SelectVehicleByDirection and SetSelectedVehicle
    /// change it only after SelectVehicle has accepted the index, which keeps it in step with
    /// selectedVehicle.
    /// </summary>
    private int vehicleSelectionPointer = 0;

    //Buttons
    [SerializeField]
    private VehicleSelectionButton vehicleSelectionButton;
    [SerializeField]
    private ColorChooser colorChooser;
    /// <summary>
    /// One widget serves all vehicles. Its per-vehicle purchased flag and price tag are addressed
    /// by (int)VehicleName.
    /// </summary>
    [SerializeField]
    private PurchaseItem vehiclePurchase;
    [SerializeField]
    private GunsMenu gunsMenu;
    [SerializeField]
    private PurchaseCoinsMenu coinsMenu;
    [SerializeField]
    private BulletsMenu bulletsMenu;
    
    //UI Texts
    [SerializeField]
    private TextCountController coins;
    [SerializeField]
    private TextCountController missiles;
    [SerializeField]
    private TextCountController m134Bullets;
    [SerializeField]
    private TextCountController simpleGunBullets;

    //UI Buttons
    [SerializeField]
    private Button goButton;
    [SerializeField]
    private GameObject buyBulletsButton;
    /// <summary>
    /// Cached in Awake so that ShowBuyBulletsButton can use it from Start onward. The button's
    /// visibility is driven through an animator bool, not SetActive.
    /// </summary>
    private Animator buyBulletsButtonAnimator = null;

    /// <summary>
    /// Created first in Start because prices, the default vehicle and pack sizes are read from it.
    /// It must exist before LoadVehicleData and UpdateBulletsMenu run.
    /// </summary>
    private Settings settings;
    /// <summary>
    /// Degrees added about the Y axis on each frame in Update. The value is not scaled by frame
    /// time.
    /// </summary>
    public float rotationSpeed = 2f;

    //Vehicle
    private Vehicle selectedVehicle;

    [SerializeField]
    private Soomla.Store.Example.CoinsPurchaseController coinsPurchaseController;

    /// <summary>
    /// Reads and writes the animator's "ShowBuyBulletsButton" parameter. It relies on Awake having
    /// cached the animator.
    /// </summary>
    private bool ShowBuyBulletsButton
    {
        get
        {
            return buyBulletsButtonAnimator.GetBool("ShowBuyBulletsButton");
        }
        set
        {
            buyBulletsButtonAnimator.SetBool("ShowBuyBulletsButton", value);
        }
    }

    void Awake()
    {
        buyBulletsButtonAnimator = buyBulletsButton.GetComponent<Animator>();
    }

    // Initialisation
    void Start()
    {
		// Order matters: settings come before LoadVehicleData, which reads prices and the default
		// vehicle from them. LoadPlayerData comes before UpdateBulletsMenu, which reads
		// playerData's counts.
		settings = new Settings();
		LoadOptionsData();
		LoadVehicleData();
		LoadPlayerData ();
		// Runs after LoadVehicleData so the arrow buttons match the pointer that
		// SetSelectedVehicle or SelectVehicle left.
		CheckEnableSelectionButtons ();
		RegisterColorChooserCallbacks ();
		RegisterVehicleSelectionCallbacks();
		RegisterVehiclePurchaseCallbacks ();
		RegisterGunsPurchaseCallbacks ();
		RegisterCoinsMenuCallback ();
		RegisterBulletsPurchaseCallback ();
		UpdateBulletsMenu ();

        // The guns menu and the buy-bullets button form the default panel. The coins and bullets
        // menus are swapped in for them and swapped back out.
        gunsMenu.ShowMenu(true);
        ShowBuyBulletsButton = true;

        // Register coins purchase callbacks
        RegisterCoinsPurchaseControllerCallbacks();
    }

    public void LoadPlayerData()
    {
        // Clears playerData first, then uses either the saved data or a new PlayerData with an
        // empty collectibles dictionary. This means later code can always read counts from it and
        // add keys. Only the coin label is set here; if the saved data has no CoinBag key, the
        // label keeps its current value.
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
            playerData = new PlayerData();
            playerData.SetCollectibleCount(new Dictionary<CollectibleType, int>());
            coins.SetCount(0);
        }
    }

    public void LoadOptionsData()
    {
        // Only the music flag is applied. With no saved options, music is turned off.
        OptionsData options = null;

        if (DataManager.LoadOptionsData())
        {
            options = DataManager.GetOptionsData();

            levelLoader.PlayBGM(options.GetMusic());
        }
        else
        {
            levelLoader.PlayBGM(false);
        }
    }

    public void LoadVehicleData()
    {
        // Works in two passes. First, every vehicle gets defaults: guns hidden, ownership only for
        // the settings default, and prices from settings. Second, saved data, if any, overrides
        // colors and purchase and gun flags and reselects the saved vehicle. Without saved data,
        // the vehicle at vehicleSelectionPointer (0 at startup) is selected.
        VehicleData vehicleData = null;

        Debug.Log("Loading vehicle data..");
        if (vehiclesList != null && vehiclesList.Count > 0)
        {
            foreach (Vehicle vehicle in vehiclesList)
            {
                // Guns are only turned back on from the saved gun status in the second pass.
                vehicle.SetGunsEnabled(false);

                // The default vehicle from settings counts as owned without a purchase.
                if (vehicle.GetVehicleName() == settings.DefaultVehicle)
                {
                    vehiclePurchase.SetItemPurchased((int)(vehicle.GetVehicleName()), true);
                }
                else
                {
                    vehiclePurchase.SetItemPurchased((int)(vehicle.GetVehicleName()), false);
                }

                vehiclePurchase.SetPriceTag((int)(vehicle.GetVehicleName()), GetVehiclePrice(vehicle.GetVehicleName()));

                // Each gun item gets a per-vehicle price and is enabled only for vehicles already
                // marked owned.
                GunType[] gunTypeList = (GunType[])System.Enum.GetValues(typeof(GunType));
                foreach (GunType gunType in gunTypeList)
                {
                    PurchaseItem item = gunsMenu.GetItem((int)gunType);
                    if (item != null)
                    {
                        item.SetPriceTag((int)(vehicle.GetVehicleName()), GetGunPrice(gunType));
                        item.SetItemEnabled((int)(vehicle.GetVehicleName()), vehiclePurchase.IsPurchased((int)(vehicle.GetVehicleName())));
                    }
                }

            }
        }


        if (DataManager.LoadVehicleData())
        {
            vehicleData = DataManager.GetVehicleData();
            if (vehiclesList != null && vehiclesList.Count > 0)
            {
                Dictionary<VehicleName, VehicleBodyColor> vehicleColorMap = vehicleData.GetPlayerVehicleColors();
                Dictionary<VehicleName, bool> vehiclePurchaseStatusMap = vehicleData.GetVehiclePurchaseStatus();
                Dictionary<VehicleName, Dictionary<GunType, bool>> gunPurchaseStatusMap = vehicleData.GetGunPurchaseStatus();

                foreach (Vehicle vehicle in vehiclesList)
                {
                    // A vehicle missing from the saved color map gets VehicleBodyColor.None.
                    if (vehicleColorMap != null && vehicleColorMap.ContainsKey(vehicle.GetVehicleName()))
                    {
                        Debug.Log("Setting color:" + vehicleColorMap[vehicle.GetVehicleName()] + " for " + vehicle.GetVehicleName());
                        vehicle.SetColor(vehicleColorMap[vehicle.GetVehicleName()]);
                    }
                    else
                    {
                        Debug.Log("Setting color:"+ VehicleBodyColor.None + " for " + vehicle.GetVehicleName());
                        vehicle.SetColor(VehicleBodyColor.None);
                    }

                    if (vehiclePurchaseStatusMap != null && vehiclePurchaseStatusMap.ContainsKey(vehicle.GetVehicleName()))
                    {
                        // The default vehicle stays owned whatever the saved map says. Other
                        // vehicles take the saved flag, or false when they have no entry.
                        if (vehicle.GetVehicleName() == settings.DefaultVehicle)
                        {
                            vehiclePurchase.SetItemPurchased((int)(vehicle.GetVehicleName()), true);
                        }
                        else
                        {
                            vehiclePurchase.SetItemPurchased((int)(vehicle.GetVehicleName()), vehiclePurchaseStatusMap[vehicle.GetVehicleName()]);
                        }
                    }
                    else
                    {
                        if (vehicle.GetVehicleName() == settings.DefaultVehicle)
                        {
                            vehiclePurchase.SetItemPurchased((int)(vehicle.GetVehicleName()), true);
                        }
                        else
                        {
                            vehiclePurchase.SetItemPurchased((int)(vehicle.GetVehicleName()), false);
                        }
                    }

                    if (gunPurchaseStatusMap != null)
                    {
                        Dictionary<GunType, bool> gunPurchaseStatus = gunPurchaseStatusMap[vehicle.GetVehicleName()];

                        if (gunPurchaseStatus != null)
                        {
                            GunType[] gunTypeList = (GunType[])System.Enum.GetValues(typeof(GunType));
                            foreach (GunType gunType in gunTypeList)
                            {
                                // Each saved gun flag sets both the menu's purchased state for
                                // this vehicle and whether the gun shows on the vehicle model.
                                gunsMenu.SetItemPurchased((int)(vehicle.GetVehicleName()), (int)gunType, gunPurchaseStatus[gunType]);
                                vehicle.SetGunEnabled(gunType, gunPurchaseStatus[gunType]);
                                PurchaseItem item = gunsMenu.GetItem((int)gunType);
                                if (item != null)
                                {
                                    // The enable check is repeated because ownership may have
                                    // changed from the first-pass defaults.
                                    item.SetItemEnabled((int)(vehicle.GetVehicleName()), vehiclePurchase.IsPurchased((int)(vehicle.GetVehicleName())));
                                }
                            }
                        }
                    }

                }

                // Selecting by name also moves vehicleSelectionPointer. If the saved name matches
                // no listed vehicle, nothing is selected.
                SetSelectedVehicle(vehicleData.GetSelectedVehicle());
            }
        }
        else
        {
            Debug.Log("Unable to load vehicle data..");
            // Falls back to the current pointer, which is 0 at startup.
            SelectVehicle(vehicleSelectionPointer);
        }
    }

    private int GetVehiclePrice(VehicleName vehicleName)
    {
        // Vehicle names without a case here are priced 0.
        switch(vehicleName)
        {
            case VehicleName.Camero:
                return settings.CameroPrice;

            case VehicleName.Lamborgini:
                return settings.LamborginiPrice;

            case VehicleName.Shelby:
                return settings.ShelbyPrice;

            case VehicleName.Porche:
                return settings.PorchePrice;
        }
        return 0;
    }

    private int GetGunPrice(GunType gunType)
    {
        // Only M134 and MissileLauncher have prices; any other GunType is priced 0.
        switch(gunType)
        {
            case GunType.M134:
                return settings.M134GunPrice;

            case GunType.MissileLauncher:
                return settings.MissileLauncherPrice;
        }
        return 0;
    }

    private bool SelectVehicle(int selectionPointer)
    {
        // An out-of-range index returns false and changes nothing. SelectVehicleByDirection relies
        // on this to keep the pointer in bounds.
        if (vehiclesList != null && selectionPointer >= 0 && selectionPointer < vehiclesList.Count)
        {
            selectedVehicle = vehiclesList[selectionPointer];

            // Hides every vehicle, then shows only the chosen one.
            foreach (Vehicle vehicle in vehiclesList)
            {
                vehicle.SetEnabled(false);
            }
            selectedVehicle.SetEnabled(true);

            // Refreshes the vehicle and guns widgets for the chosen vehicle. Go is enabled only if
            // the vehicle is owned.
            vehiclePurchase.UpdatePurchaseStatus((int)(selectedVehicle.GetVehicleName()), Vehicle.GetVehicleNameString(selectedVehicle.GetVehicleName()));
            gunsMenu.UpdatePurchaseStatus((int)(selectedVehicle.GetVehicleName()));

            EnableGoButton(vehiclePurchase.IsPurchased((int)(selectedVehicle.GetVehicleName())));

            return true;
        }
        return false;
    }

    public void SetSelectedVehicle(VehicleName vehicleName)
    {
        // Does nothing for an empty or missing list.
        if (vehiclesList == null || vehiclesList.Count < 1)
        {
            return ;
        }

        // Linear search by name. On a match it sets the pointer first so that browsing continues
        // from the found vehicle. The arrow buttons are not refreshed here.
        for (int vehicleIndex = 0; vehicleIndex < vehiclesList.Count; ++vehicleIndex)
        {
            if (vehiclesList[vehicleIndex].GetVehicleName() == vehicleName)
            {
                vehicleSelectionPointer = vehicleIndex;
                SelectVehicle(vehicleSelectionPointer);
                return ;
            }
        }
    }

    void Update()
    {
		// Spins the object this component sits on by rotationSpeed degrees each frame.
		transform.Rotate(new Vector3(0, rotationSpeed, 0));

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape acts like the back button: vehicle data is saved and the first scene is
            // loaded.
            OnBackButtonSelected();
        }
    }

    private void RegisterColorChooserCallbacks()
    {
        // Each color handler recolors selectedVehicle only. The color is persisted by the next
        // SaveVehicleData call.
        colorChooser.RegisterCallback(VehicleBodyColor.Red, OnColorChooserRedSelected);
        colorChooser.RegisterCallback(VehicleBodyColor.Black, OnColorChooserBlackSelected);
        colorChooser.RegisterCallback(VehicleBodyColor.Blue, OnColorChooserBlueSelected);
        colorChooser.RegisterCallback(VehicleBodyColor.Brown, OnColorChooserBrownSelected);
        colorChooser.RegisterCallback(VehicleBodyColor.Green, OnColorChooserGreenSelected);
        colorChooser.RegisterCallback(VehicleBodyColor.Grey, OnColorChooserGreySelected);
        colorChooser.RegisterCallback(VehicleBodyColor.Orange, OnColorChooserOrangeSelected);
        colorChooser.RegisterCallback(VehicleBodyColor.Pink, OnColorChooserPinkSelected);
        colorChooser.RegisterCallback(VehicleBodyColor.White, OnColorChooserWhiteSelected);
        colorChooser.RegisterCallback(VehicleBodyColor.Yellow, OnColorChooserYellowSelected);
    }

    private void RegisterVehicleSelectionCallbacks()
    {
        // Arrow handlers step through vehiclesList by one position.
        vehicleSelectionButton.RegisterCallback(VehicleSelectionButtonEvents.VehicleSelectLeftButtonPressed, OnVSLeftButtonSelected);
        vehicleSelectionButton.RegisterCallback(VehicleSelectionButtonEvents.VehicleSelectRightButtonPressed, OnVSRightButtonSelected);
    }

    private void RegisterVehiclePurchaseCallbacks()
    {
        // A single handler serves every vehicle; it reads the currently selected vehicle when
        // fired.
        vehiclePurchase.RegisterPurchaseItemCallback(OnVehiclePurchaseSelected);
    }

    private void RegisterGunsPurchaseCallbacks()
    {
        // Gun items are keyed by (int)GunType, the same index that gunsMenu.GetItem takes.
        gunsMenu.RegisterCallback((int)GunType.MissileLauncher, OnMissileLauncherPurchaseSelected);
        gunsMenu.RegisterCallback((int)GunType.M134, OnM134GunPurchaseSelected);
    }

    private void RegisterCoinsMenuCallback()
    {
        // Bag buttons are keyed by (int)PurchaseCoinsMenuOptions. The OK button returns to the
        // default panel.
        coinsMenu.RegisterCallback((int)PurchaseCoinsMenuOptions.CoinBag1, OnCoinsMenuCoinBag1Selected);
        coinsMenu.RegisterCallback((int)PurchaseCoinsMenuOptions.CoinBag2, OnCoinsMenuCoinBag2Selected);
        coinsMenu.RegisterCallback((int)PurchaseCoinsMenuOptions.CoinBag3, OnCoinsMenuCoinBag3Selected);
        coinsMenu.RegisterCallback((int)PurchaseCoinsMenuOptions.CoinBag4, OnCoinsMenuCoinBag4Selected);
        coinsMenu.RegisterCallback((int)PurchaseCoinsMenuOptions.OkButton, OnCoinsMenuBackSelected);
        // UpdateCoinsMenu is handed to the menu as its init callback instead of being called here.
        coinsMenu.RegisterInitCallback(UpdateCoinsMenu);
    }

    public void RegisterBulletsPurchaseCallback()
    {
        // Bullet items are keyed by (int)BulletsMenuOptions, matching what SetBulletsCount
        // switches on.
        bulletsMenu.RegisterCallback((int)BulletsMenuOptions.Missiles, OnBulletsMenuMissilesSelected);
        bulletsMenu.RegisterCallback((int)BulletsMenuOptions.M134Bullets, OnBulletsMenuM134BulletsSelected);
        bulletsMenu.RegisterCallback((int)BulletsMenuOptions.SimpleGunBullets, OnBulletsMenuSimpleGunBulletsSelected);
        bulletsMenu.RegisterCallback((int)BulletsMenuOptions.BackButton, OnBulletsMenuBackButtonSelected);
    }

    //==========Color Chooser Callbacks===========
    private void OnColorChooserRedSelected()
    {
        // Needs a selected vehicle; selectedVehicle stays null until a SelectVehicle call
        // succeeds.
        selectedVehicle.SetColor(VehicleBodyColor.Red);
    }

    private void OnColorChooserBlackSelected()
    {
        selectedVehicle.SetColor(VehicleBodyColor.Black);
    }

    private void OnColorChooserBlueSelected()
    {
        selectedVehicle.SetColor(VehicleBodyColor.Blue);
    }

    private void OnColorChooserBrownSelected()
    {
        selectedVehicle.SetColor(VehicleBodyColor.Brown);
    }

    private void OnColorChooserGreenSelected()
    {
        selectedVehicle.SetColor(VehicleBodyColor.Green);
    }

    private void OnColorChooserGreySelected()
    {
        selectedVehicle.SetColor(VehicleBodyColor.Grey);
    }

    private void OnColorChooserOrangeSelected()
    {
        selectedVehicle.SetColor(VehicleBodyColor.Orange);
    }

    private void OnColorChooserPinkSelected()
    {
        selectedVehicle.SetColor(VehicleBodyColor.Pink);
    }

    private void OnColorChooserWhiteSelected()
    {
        selectedVehicle.SetColor(VehicleBodyColor.White);
    }

    private void OnColorChooserYellowSelected()
    {
        selectedVehicle.SetColor(VehicleBodyColor.Yellow);
    }

    //==========Vehicle Selection Callbacks===========
    public void OnVSLeftButtonSelected()
    {
        // Moves one step, then refreshes both arrows so that an arrow at either end of the list is
        // hidden.
        SelectVehicleByDirection(-1);
        CheckEnableSelectionButtons();
    }

    public void OnVSRightButtonSelected()
    {
        SelectVehicleByDirection(1);
        CheckEnableSelectionButtons();
    }

    //==========Tried to Purchase callbacks==========
    public void OnVehiclePurchaseSelected()
    {
        // The price comes from the widget's price tag for the selected vehicle and is checked
        // against the displayed coin count. Example: 3000 coins and a price of 2500 leave 500, so
        // the purchase goes ahead. With 2000 coins the result is -500, so the coins menu opens
        // instead.
        int price = vehiclePurchase.GetPrice((int)(selectedVehicle.GetVehicleName()));
        int remCoins = coins.GetCount() - price;

        if (remCoins >= 0)
        {
            // User has enough coins to buy
            SetCoinsCount(price, false);
            // Player data is saved here. Ownership is saved separately by SaveVehicleData at the
            // end.
            SavePlayerData();

            vehiclePurchase.SetItemPurchased((int)(selectedVehicle.GetVehicleName()), true);

            GunType[] gunTypeList = (GunType[])System.Enum.GetValues(typeof(GunType));
            foreach (GunType gunType in gunTypeList)
            {
                PurchaseItem item = gunsMenu.GetItem((int)gunType);
                if (item != null)
                {
                    // Buying a vehicle enables its gun items in the guns menu.
                    item.SetItemEnabled((int)(selectedVehicle.GetVehicleName()), true);
                }
            }

            // Reselecting refreshes the purchase widgets and enables Go, since the vehicle is now
            // owned.
            SetSelectedVehicle(selectedVehicle.GetVehicleName());

            SaveVehicleData();
        }
        else
        {
            // Show Buy Coins Menu
            gunsMenu.ShowMenu(false);
            // Swaps the default panel for the coins menu so more coins can be bought.
            ShowBuyBulletsButton = false;
            coinsMenu.ShowMenu(true);
        }
    }

    public void OnMissileLauncherPurchaseSelected()
    {
        // Guns are priced per vehicle, so the price is read from the missile launcher item for the
        // selected vehicle.
        int price = gunsMenu.GetItem((int)GunType.MissileLauncher).GetPrice((int)(selectedVehicle.GetVehicleName()));
        int remCoins = coins.GetCount() - price;

        if (remCoins >= 0)
        {
            // User has enough coins to buy
            SetCoinsCount(price, false);
            SavePlayerData();

            // Marks the gun purchased for this vehicle only, refreshes the menu, then shows the
            // gun on the vehicle model.
            gunsMenu.SetItemPurchased((int)(selectedVehicle.GetVehicleName()), (int)GunType.MissileLauncher, true);
            gunsMenu.UpdatePurchaseStatus((int)(selectedVehicle.GetVehicleName()));

            selectedVehicle.SetGunEnabled(GunType.MissileLauncher, true);

            SaveVehicleData();
        }
        else
        {
            // Show Buy Coins Menu
            gunsMenu.ShowMenu(false);
            ShowBuyBulletsButton = false;
            coinsMenu.ShowMenu(true);
        }
    }

    public void OnM134GunPurchaseSelected()
    {
        // Same flow as the missile launcher purchase, using the M134 item and gun.
        int price = gunsMenu.GetItem((int)GunType.M134).GetPrice((int)(selectedVehicle.GetVehicleName()));
        int remCoins = coins.GetCount() - price;

        if (remCoins >= 0)
        {
            // User has enough coins to buy
            SetCoinsCount(price, false);
            SavePlayerData();

            gunsMenu.SetItemPurchased((int)(selectedVehicle.GetVehicleName()), (int)GunType.M134, true);
            gunsMenu.UpdatePurchaseStatus((int)(selectedVehicle.GetVehicleName()));

            selectedVehicle.SetGunEnabled(GunType.M134, true);

            SaveVehicleData();
        }
        else
        {
            // Show Buy Coins Menu
            gunsMenu.ShowMenu(false);
            ShowBuyBulletsButton = false;
            coinsMenu.ShowMenu(true);
        }
    }

    public Vehicle GetVehicle(VehicleName vehicleName)
    {
        // Returns the first listed vehicle with the given name. Returns null when none matches or
        // the list is empty or missing.
        if (vehiclesList != null && vehiclesList.Count > 0)
        {
            foreach (Vehicle vehicle in vehiclesList)
            {
                if (vehicle.GetVehicleName() == vehicleName)
                {
                    return vehicle;
                }
            }
        }
        return null;
    }

    //=====================Vehicle Selection========================
    private void CheckEnableSelectionButtons()
    {
        // Each arrow is evaluated on its own.
        CheckEnableSelectionButtons(-1);
        CheckEnableSelectionButtons(1);
    }

    private void CheckEnableSelectionButtons(int direction /* -1 for left, 1 for right */)
    {
        if (!IsNextSelectionAvailable(direction))
        {
            vehicleSelectionButton.ShowVehicleSelectionButtons(direction, false);
        }
        else
        {
            vehicleSelectionButton.ShowVehicleSelectionButtons(direction, true);
        }
    }

    private bool SelectVehicleByDirection(int direction /* -1 for left, 1 for right */)
    {
        // The pointer moves only after SelectVehicle accepts the new index, so at either end both
        // the pointer and the shown vehicle stay put and false is returned. Any non-negative
        // direction, including 0, steps right.
        if (direction < 0)
        {
            if (SelectVehicle(vehicleSelectionPointer - 1))
            {
                vehicleSelectionPointer--;
                return true;
            }
        }
        else
        {
            if (SelectVehicle(vehicleSelectionPointer + 1))
            {
                vehicleSelectionPointer++;
                return true;
            }
        }

        return false;
    }

    private bool IsNextSelectionAvailable(int direction /* -1 for left, 1 for right */)
    {
        // Tests one step in the given direction against the list bounds. Example: with 4 vehicles
        // and the pointer at 3, right gives 4 >= 4, so false; left gives 2, so true.
        if (direction < 0)
        {
            if (vehicleSelectionPointer - 1 < 0)
            {
                return false;
            }
        }
        else
        {
            if (vehicleSelectionPointer + 1 >= vehiclesList.Count)
            {
                return false;
            }
        }
        return true;

    }

    private void RegisterCoinsPurchaseControllerCallbacks()
    {
        // Completed coin purchases arrive through this callback, not through the menu button
        // handlers.
        coinsPurchaseController.RegisterPurchaseCoinsCallback(CoinsPurchaseSucceededCallback);
    }

    public void CoinsPurchaseSucceededCallback(int coins)
    {
        // Here the parameter coins shadows the label field. SetCoinsCount adds the amount, updates
        // the label itself, and the new balance is then saved.
        Debug.Log("Successfully purchased coins:" + coins);
        SetCoinsCount(coins, true);
        SavePlayerData();
    }

    //=====================================================================

    //========================Coins Menu======================
    private void UpdateCoinsMenu()
    {
        // Each bag gets its coin amount from settings and a text stored in PlayerPrefs under the
        // purchase controller's key for that bag.
        coinsMenu.SetCount(PurchaseCoinsMenuOptions.CoinBag1, settings.Coinbag1Coins, false);
        coinsMenu.SetText(PurchaseCoinsMenuOptions.CoinBag1, PlayerPrefs.GetString(Soomla.Store.Example.CoinsPurchaseController.COIN_BAG_1), true);

        coinsMenu.SetCount(PurchaseCoinsMenuOptions.CoinBag2, settings.Coinbag2Coins, false);
        coinsMenu.SetText(PurchaseCoinsMenuOptions.CoinBag2, PlayerPrefs.GetString(Soomla.Store.Example.CoinsPurchaseController.COIN_BAG_2), true);

        coinsMenu.SetCount(PurchaseCoinsMenuOptions.CoinBag3, settings.Coinbag3Coins, false);
        coinsMenu.SetText(PurchaseCoinsMenuOptions.CoinBag3, PlayerPrefs.GetString(Soomla.Store.Example.CoinsPurchaseController.COIN_BAG_3), true);

        coinsMenu.SetCount(PurchaseCoinsMenuOptions.CoinBag4, settings.Coinbag4Coins, false);
        coinsMenu.SetText(PurchaseCoinsMenuOptions.CoinBag4, PlayerPrefs.GetString(Soomla.Store.Example.CoinsPurchaseController.COIN_BAG_4), true);
    }

    public void OnCoinsMenuCoinBag1Selected()
    {
        // Each bag button asks the purchase controller for a fixed product id. The balance changes
        // only when CoinsPurchaseSucceededCallback fires.
        coinsPurchaseController.BuyCoins("coins_1000");
    }

    public void OnCoinsMenuCoinBag2Selected()
    {
        coinsPurchaseController.BuyCoins("coins_5000");
    }

    public void OnCoinsMenuCoinBag3Selected()
    {
        coinsPurchaseController.BuyCoins("coins_12000");
    }

    public void OnCoinsMenuCoinBag4Selected()
    {
        coinsPurchaseController.BuyCoins("coins_25000");
    }

    public void OnCoinsMenuBackSelected()
    {
        // Returns to the default panel, the guns menu plus the buy-bullets button.
        coinsMenu.ShowMenu(false);
        gunsMenu.ShowMenu(true);
        ShowBuyBulletsButton = true;
    }
    //================================================================

    //======================Bullets Menu branch=======================================
    public void UpdateBulletsMenu()
    {
        // Each ammo label shows the stored count. It shows 0 when the key is absent or playerData
        // is null.
        if (playerData !=null)
        {
            Dictionary<CollectibleType, int> collectibles = playerData.GetCollectiblesCount();

            if (collectibles.ContainsKey(CollectibleType.Missile))
            {
                missiles.SetCount(collectibles[CollectibleType.Missile]);
            }
            else
            {
                missiles.SetCount(0);
            }

            if (collectibles.ContainsKey(CollectibleType.M134Bullet))
            {
                m134Bullets.SetCount(collectibles[CollectibleType.M134Bullet]);
            }
            else
            {
                m134Bullets.SetCount(0);
            }

            if (collectibles.ContainsKey(CollectibleType.SimpleGunBullet))
            {
                simpleGunBullets.SetCount(collectibles[CollectibleType.SimpleGunBullet]);
            }
            else
            {
                simpleGunBullets.SetCount(0);
            }
        }
        else
        {
            missiles.SetCount(0);
            m134Bullets.SetCount(0);
            simpleGunBullets.SetCount(0);
        }

        // The false flag stores the items per pack and the true flag the coin cost. The purchase
        // handlers read these back with GetCount(option) and GetCount(option, true).
        bulletsMenu.SetCount(BulletsMenuOptions.Missiles, settings.MissilesPerPack, false);
        bulletsMenu.SetCount(BulletsMenuOptions.Missiles, settings.CoinsPerMissilesPack, true);

        bulletsMenu.SetCount(BulletsMenuOptions.M134Bullets, settings.M134BulletsPerPack, false);
        bulletsMenu.SetCount(BulletsMenuOptions.M134Bullets, settings.CoinsPerM134BulletsPack, true);

        bulletsMenu.SetCount(BulletsMenuOptions.SimpleGunBullets, settings.SimpleGunBulletsPerPack, false);
        bulletsMenu.SetCount(BulletsMenuOptions.SimpleGunBullets, settings.CoinsPerSimpleGunBulletsPack, true);
    }

    public void OnBulletsMenuMissilesSelected()
    {
        // Opens the coins menu when the balance is zero or below the pack cost; otherwise it
        // deducts the cost and adds one pack. Example: 100 coins and a pack costing 40 leave 60,
        // while 30 coins fails because 30 - 40 < 0.
        int playerCoins = coins.GetCount(), bulletCoins = bulletsMenu.GetCount(BulletsMenuOptions.Missiles, true);
        if (playerCoins <= 0 || (playerCoins - bulletCoins) < 0)
        {
            bulletsMenu.ShowMenu(false);
            gunsMenu.ShowMenu(false);
            ShowBuyBulletsButton = false;
            coinsMenu.ShowMenu(true);
        }
        else
        {
            SetCoinsCount(bulletCoins, false);
            // GetCount without the flag returns the pack size, which SetBulletsCount adds to the
            // stored count.
            SetBulletsCount(BulletsMenuOptions.Missiles, bulletsMenu.GetCount(BulletsMenuOptions.Missiles));
            SavePlayerData();
        }
    }

    public void OnBulletsMenuM134BulletsSelected()
    {
        // Same check and flow as the missiles handler, for M134 packs.
        int playerCoins = coins.GetCount(), bulletCoins = bulletsMenu.GetCount(BulletsMenuOptions.M134Bullets, true);
        if (playerCoins <= 0 || (playerCoins - bulletCoins) < 0)
        {
            bulletsMenu.ShowMenu(false);
            gunsMenu.ShowMenu(false);
            ShowBuyBulletsButton = false;
            coinsMenu.ShowMenu(true);
        }
        else
        {
            SetCoinsCount(bulletCoins, false);
            SetBulletsCount(BulletsMenuOptions.M134Bullets, bulletsMenu.GetCount(BulletsMenuOptions.M134Bullets));
            SavePlayerData();
        }
    }

    public void OnBulletsMenuSimpleGunBulletsSelected()
    {
        // Same check and flow as the missiles handler, for simple gun packs.
        int playerCoins = coins.GetCount(), bulletCoins = bulletsMenu.GetCount(BulletsMenuOptions.SimpleGunBullets, true);
        if (playerCoins <= 0 || (playerCoins - bulletCoins) < 0)
        {
            bulletsMenu.ShowMenu(false);
            gunsMenu.ShowMenu(false);
            ShowBuyBulletsButton = false;
            coinsMenu.ShowMenu(true);
        }
        else
        {
            SetCoinsCount(bulletCoins, false);
            SetBulletsCount(BulletsMenuOptions.SimpleGunBullets, bulletsMenu.GetCount(BulletsMenuOptions.SimpleGunBullets));
            SavePlayerData();
        }
    }

    public void OnBulletsMenuBackButtonSelected()
    {
        // Reverses OnBuyBulletsButtonSelected and restores the default panel.
        bulletsMenu.ShowMenu(false);
        gunsMenu.ShowMenu(true);
        ShowBuyBulletsButton = true;
    }
    //=====================Bullets Menu branch ends===============================

    public void OnBackButtonSelected()
    {
        // Saves colors, ownership and the selection before leaving. Player data has already been
        // saved at each purchase.
        SaveVehicleData();
        levelLoader.LoadLevel(Level.FirstScene, true);
    }

    public void OnBuyBulletsButtonSelected()
    {
        // Hides the default panel and shows the bullets menu.
        ShowBuyBulletsButton = false;
        gunsMenu.ShowMenu(false);
        bulletsMenu.ShowMenu(true);
    }

    public void OnGoButtonSelected()
    {
        // Saves the vehicle state first so the selected vehicle and its colors are stored before
        // the scene changes.
        SaveVehicleData();
        levelLoader.LoadLevel(Level.SceneSelection, true);
    }

    private void EnableGoButton(bool enable)
    {
        // Blocks starting with a vehicle that is not owned; SelectVehicle calls this on every
        // selection.
        goButton.interactable = enable;
        Debug.Log("Go:" + enable);
    }

    //---playerdata deal---
    private void SetCoinsCount(int coins, bool sumUp)
    {
        // Adds coins when sumUp is true, otherwise subtracts them. A result below zero is rejected
        // and leaves both the label and the dictionary unchanged. Example: a balance of 500 minus
        // 700 gives -200, so nothing changes; 500 plus 1000 gives 1500.
        Dictionary<CollectibleType, int> collectibles = playerData.GetCollectiblesCount();

        if (!collectibles.ContainsKey(CollectibleType.CoinBag))
        {
            // Creates the CoinBag key for a fresh player so the read below cannot fail.
            collectibles.Add(CollectibleType.CoinBag, 0);
        }
        int currentCoins = collectibles[CollectibleType.CoinBag];

        if (sumUp)
        {
            currentCoins += coins;
        }
        else
        {
            currentCoins -= coins;
        }

        if (currentCoins < 0)
        {
            Debug.Log("Coins too low!");
            return;
        }

        Debug.Log("Setting coins count: " + currentCoins);
        this.coins.SetCount(currentCoins);

        collectibles[CollectibleType.CoinBag] = currentCoins;
        // Writes the dictionary back into playerData; writing to disk is left to SavePlayerData.
        playerData.SetCollectibleCount(collectibles);
    }

    private void SetBulletsCount(BulletsMenuOptions bulletType, int count)
    {
        // Maps the menu option to its label and collectible key. BackButton, or any other option,
        // only logs and changes nothing.
        Dictionary<CollectibleType, int> collectibles = playerData.GetCollectiblesCount();

        CollectibleType collectibleType;
        TextCountController textCount;

        switch (bulletType)
        {
            case BulletsMenuOptions.Missiles:
                textCount = missiles;
                collectibleType = CollectibleType.Missile;
                break;
            case BulletsMenuOptions.M134Bullets:
                textCount = m134Bullets;
                collectibleType = CollectibleType.M134Bullet;
                break;
            case BulletsMenuOptions.SimpleGunBullets:
                textCount = simpleGunBullets;
                collectibleType = CollectibleType.SimpleGunBullet;
                break;
            default:
                Debug.Log("Bullets count cannot be set for " + bulletType + "!!");
                return;
        }


        if (!collectibles.ContainsKey(collectibleType))
        {
            collectibles.Add(collectibleType, 0);
        }
        // The count is added to the stored amount, not assigned. Example: 20 stored plus a pack of
        // 10 gives 30.
        count = count + collectibles[collectibleType];

        textCount.SetCount(count);
        collectibles[collectibleType] = count;
        playerData.SetCollectibleCount(collectibles);
    }

    private void SavePlayerData()
    {
        Debug.Log("Saving player data..");

        // Callers change playerData first; this hands it to DataManager and writes it out.
        DataManager.SetPlayerData(playerData);
        DataManager.SavePlayerData();
    }

    private void SaveVehicleData()
    {
        // Rebuilds the whole vehicle save from current widget and model state on each call. Each
        // vehicle gets one color entry and one purchase entry, plus one gun entry per GunType
        // value. Example: 4 vehicles and 2 gun types give 4 color, 4 purchase and 8 gun entries.
        VehicleData vehicleData = null;

        Debug.Log("Saving vehicle data..");
        vehicleData = new VehicleData();
        List<VehicleData.VehicleColor> colorList = new List<VehicleData.VehicleColor>();
        List<VehicleData.VehiclePurchaseStatus> purchaseStatusList = new List<VehicleData.VehiclePurchaseStatus>();
        List<VehicleData.GunPurchaseStatus> gunPurchaseStatusList = new List<VehicleData.GunPurchaseStatus>();

        foreach (Vehicle vehicle in vehiclesList)
        {
            Debug.Log("Saving " + vehicle.GetVehicleName() + "'s color as "+ vehicle.GetColor());
            colorList.Add(new VehicleData.VehicleColor(vehicle.GetVehicleName(), vehicle.GetColor()));
            purchaseStatusList.Add(new VehicleData.VehiclePurchaseStatus(vehicle.GetVehicleName(), vehiclePurchase.IsPurchased((int)(vehicle.GetVehicleName()))));

            GunType[] gunTypeList = (GunType[])System.Enum.GetValues(typeof(GunType));
            foreach (GunType gunType in gunTypeList)
            {
                gunPurchaseStatusList.Add(new VehicleData.GunPurchaseStatus(vehicle.GetVehicleName(), gunType, gunsMenu.IsItemPurchased((int)(vehicle.GetVehicleName()), (int)gunType)));
            }
        }

        vehicleData.SetPlayerVehicleColorList(colorList);
        // Needs selectedVehicle to be set, since its name is stored as the selection.
        vehicleData.SetSelectedVehicle(selectedVehicle.GetVehicleName());
        vehicleData.SetVehiclePurchaseStatusList(purchaseStatusList);
        vehicleData.SetGunPurchaseStatusList(gunPurchaseStatusList);

        // Replaces the stored vehicle data in DataManager, then writes it.
        DataManager.SetVehicleData(vehicleData);
        DataManager.SaveVehicleData();
    }
}
