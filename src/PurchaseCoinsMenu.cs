/*
 * Shows the coin purchase menu: the wallet total plus four coin bags, each with a coin amount and
 * a price held in TextCountController fields. Button handlers turn a press into a
 * PurchaseCoinsMenuOptions value and run every callback registered for that option, in
 * registration order; the Ok handler hides the menu first. SetCount, SetText, AppendText and
 * GetCount pick the target field from the option and the isPrice flag, which the Coins option
 * ignores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseCoinsMenu : Menu
{
    /// <summary>
    /// Wallet total display; the Coins option reaches it whatever isPrice is.
    /// </summary>
    [SerializeField] TextCountController coins;
    [SerializeField] TextCountController CoinBag1Coins;
    [SerializeField] TextCountController CoinBag2Coins;
    [SerializeField] TextCountController CoinBag3Coins;
    [SerializeField] TextCountController CoinBag4Coins;
    [SerializeField] TextCountController CoinBag1Price;
    [SerializeField] TextCountController CoinBag2Price;
    [SerializeField] TextCountController CoinBag3Price;
    [SerializeField] TextCountController CoinBag4Price;

    [SerializeField] Button coinBag1Button;
    [SerializeField] Button coinBag2Button;
    [SerializeField] Button coinBag3Button;
    [SerializeField] Button coinBag4Button;

    /// <summary>
    /// Callback lists per option, created in Awake; an option has a key only after something has
    /// been registered for it.
    /// </summary>
    private Dictionary<PurchaseCoinsMenuOptions, List<MENU_SELECTION_CALLBACK>> optionCallbacks;

    /// <summary>
    /// Sets the menu type and creates the callback map that RegisterCallback and CallCallbacks
    /// depend on.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        SetMenuType(MenuType.PurchaseCoinsMenu);
        this.optionCallbacks = new Dictionary<PurchaseCoinsMenuOptions, List<MENU_SELECTION_CALLBACK>>();
    }

    /// <summary>
    /// Overrides Start with an empty body, so the base class Start does not run for this menu.
    /// </summary>
    public override void Start()
    {
    }

    /// <summary>
    /// Options with no registered callbacks do nothing; the callbacks run synchronously, one after
    /// another.
    /// </summary>
    void CallCallbacks(PurchaseCoinsMenuOptions option)
    {
        List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList(option);
        if (callbackList != null)
        {
            foreach (MENU_SELECTION_CALLBACK callback in callbackList)
            {
                callback();
            }
        }
    }

    public void OnCoinBag1Selected()
    {
        CallCallbacks(PurchaseCoinsMenuOptions.CoinBag1);
    }

    public void OnCoinBag2Selected()
    {
        CallCallbacks(PurchaseCoinsMenuOptions.CoinBag2);
    }

    public void OnCoinBag3Selected()
    {
        CallCallbacks(PurchaseCoinsMenuOptions.CoinBag3);
    }

    public void OnCoinBag4Selected()
    {
        CallCallbacks(PurchaseCoinsMenuOptions.CoinBag4);
    }

    /// <summary>
    /// The menu is hidden before the callbacks run, so they find it already hidden and may show
    /// another menu.
    /// </summary>
    public void OnOkSelected()
    {
        ShowMenu(false);
        CallCallbacks(PurchaseCoinsMenuOptions.OkButton);
    }

    /// <summary>
    /// The int is checked against PurchaseCoinsMenuOptions before the cast, so an undefined value
    /// such as 99 is dropped without error. Registering the same callback twice makes it run twice.
    /// </summary>
    public override void RegisterCallback(int option, MENU_SELECTION_CALLBACK callback)
    {
        if (Enum.IsDefined(typeof(PurchaseCoinsMenuOptions), option))
        {
            AddToCallbackList((PurchaseCoinsMenuOptions)option, callback);
        }
    }	

	/// <summary>
	/// Creates the list on an option's first registration, then appends to it.
	/// </summary>
	private void AddToCallbackList(PurchaseCoinsMenuOptions option, MENU_SELECTION_CALLBACK callback)
	{
		List<MENU_SELECTION_CALLBACK> callbackList;
		if (optionCallbacks.ContainsKey(option))
		{
			callbackList = optionCallbacks[option];
		}
		else
		{
			callbackList = new List<MENU_SELECTION_CALLBACK>();
			optionCallbacks.Add(option, callbackList);
		}
		                         
		callbackList.Add(callback);
	}
	/// <summary>
	/// Returns null, not an empty list, for an option with nothing registered.
	/// </summary>
	private List<MENU_SELECTION_CALLBACK> GetCallbackList(PurchaseCoinsMenuOptions option)
	{
		if (optionCallbacks.ContainsKey(option))
		{
			return optionCallbacks[option];
		}
		                         
		return null;
	}

    /// <summary>
    /// Options without a case, such as OkButton, change nothing.
    /// </summary>
    public void SetCount(PurchaseCoinsMenuOptions option, int count, bool isPrice)
    {
        switch(option)
        {
            case PurchaseCoinsMenuOptions.Coins:
                coins.SetCount(count);
            break;

            case PurchaseCoinsMenuOptions.CoinBag1:
                if(isPrice)
                    CoinBag1Price.SetCount(count);
                else
                    CoinBag1Coins.SetCount(count);
            break;

            case PurchaseCoinsMenuOptions.CoinBag2:
                if (isPrice)
                    CoinBag2Price.SetCount(count);
                else
                    CoinBag2Coins.SetCount(count);
            break;

            case PurchaseCoinsMenuOptions.CoinBag3:
                if (isPrice)
                    CoinBag3Price.SetCount(count);
                else
                    CoinBag3Coins.SetCount(count);
            break;

            case PurchaseCoinsMenuOptions.CoinBag4:
                if (isPrice)
                    CoinBag4Price.SetCount(count);
                else
                    CoinBag4Coins.SetCount(count);
            break;
        }
    }

    public void SetText(PurchaseCoinsMenuOptions option, string text, bool isPrice)
    {
        switch (option)
        {
            case PurchaseCoinsMenuOptions.Coins:
                coins.SetText(text);
                break;

            case PurchaseCoinsMenuOptions.CoinBag1:
                if (isPrice)
                    CoinBag1Price.SetText(text);
                else
                    CoinBag1Coins.SetText(text);
                break;

            case PurchaseCoinsMenuOptions.CoinBag2:
                if (isPrice)
                    CoinBag2Price.SetText(text);
                else
                    CoinBag2Coins.SetText(text);
                break;

            case PurchaseCoinsMenuOptions.CoinBag3:
                if (isPrice)
                    CoinBag3Price.SetText(text);
                else
                    CoinBag3Coins.SetText(text);
                break;

            case PurchaseCoinsMenuOptions.CoinBag4:
                if (isPrice)
                    CoinBag4Price.SetText(text);
                else
                    CoinBag4Coins.SetText(text);
                break;
        }
    }

    /// <summary>
    /// side is passed unchanged to TextCountController.AppendText, which defines what it means.
    /// </summary>
    public void AppendText(PurchaseCoinsMenuOptions option, string text, int side, bool isPrice)
    {
        switch (option)
        {
            case PurchaseCoinsMenuOptions.Coins:
                coins.AppendText(side, text);
                break;

            case PurchaseCoinsMenuOptions.CoinBag1:
                if (isPrice)
                    CoinBag1Price.AppendText(side, text);
                else
                    CoinBag1Coins.AppendText(side, text);
                break;

            case PurchaseCoinsMenuOptions.CoinBag2:
                if (isPrice)
                    CoinBag2Price.AppendText(side, text);
                else
                    CoinBag2Coins.AppendText(side, text);
                break;

            case PurchaseCoinsMenuOptions.CoinBag3:
                if (isPrice)
                    CoinBag3Price.AppendText(side, text);
                else
                    CoinBag3Coins.AppendText(side, text);
                break;

            case PurchaseCoinsMenuOptions.CoinBag4:
                if (isPrice)
                    CoinBag4Price.AppendText(side, text);
                else
                    CoinBag4Coins.AppendText(side, text);
                break;
        }
    }

    /// <summary>
    /// Returns 0 for options with no display, such as OkButton.
    /// </summary>
    public int GetCount(PurchaseCoinsMenuOptions option, bool isPrice)
    {
        switch (option)
        {
            case PurchaseCoinsMenuOptions.Coins:
                return coins.GetCount();

            case PurchaseCoinsMenuOptions.CoinBag1:
                if (isPrice)
                    return CoinBag1Price.GetCount();
                else
                    return CoinBag1Coins.GetCount();

            case PurchaseCoinsMenuOptions.CoinBag2:
                if (isPrice)
                    return CoinBag2Price.GetCount();
                else
                    return CoinBag2Coins.GetCount();

            case PurchaseCoinsMenuOptions.CoinBag3:
                if (isPrice)
                    return CoinBag3Price.GetCount();
                else
                    return CoinBag3Coins.GetCount();

            case PurchaseCoinsMenuOptions.CoinBag4:
                if (isPrice)
                    return CoinBag4Price.GetCount();
                else
                    return CoinBag4Coins.GetCount();
        }

        return 0;
    }
}
