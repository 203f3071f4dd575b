/*
 * A menu that shows coin and item counts and lets other code react to its buttons through
 * callbacks registered for each option. RegisterCallback accepts a raw int and keeps the callback
 * only when the int names a CoinConverterMenuOptions value, appending it to that option's list.
 * Each button handler then invokes its option's list in registration order. SetCount and GetCount
 * route a value to one of many TextCountController fields, chosen by the option and two flags:
 * whether the figure belongs to a pack and, for packs, whether it is the coins figure or the item
 * figure.
 */
using UnityEngine;
using System.Collections.Generic;
public class CoinConverterMenu : Menu {
	[SerializeField] private TextCountController coins;
	/// <summary>
	/// Targets of SetCount and GetCount when isPack is false, together with coins above.
	/// </summary>
	[SerializeField] private TextCountController heartsCount,missilesCount,m134BulletsCount,simpleGunBulletsCount;
	/// <summary>
	/// Targets when isPack is true, in pairs per item: the item figure, then its coins figure,
	/// which is picked when isCoin is true.
	/// </summary>
	[SerializeField] private TextCountController hearts,heartCoins,missiles,missileCoins,m134Bullets,m134BulletCoins,simpleGunBullets, simpleGunBulletCoins;

	[SerializeField]private UnityEngine.UI.Button heartButton,missileButton,m134BulletButton,simpleGunBulletButton;
	/// <summary>
	/// Lists are created on first registration in AddToCallbackList, so an option that has no
	/// registrations has no entry.
	/// </summary>
	private Dictionary<CoinConverterMenuOptions, List<MENU_SELECTION_CALLBACK>> optionCallbacks;

	public override void Awake () {
		base.Awake();
		SetMenuType(MenuType.CoinConverterMenu);
		optionCallbacks = new Dictionary<CoinConverterMenuOptions, List<MENU_SELECTION_CALLBACK>>();
	}
	/// <summary>
	/// Overridden with an empty body, so Menu.Start is not called for this menu.
	/// </summary>
	public override void Start () {

	}

	private void CallCallbacks(CoinConverterMenuOptions option){
		List<MENU_SELECTION_CALLBACK> callbacks = GetCallbackList(option);
		if(callbacks != null){
			// Callbacks run in the order they were registered; a delegate registered twice runs
			// twice.
			foreach(MENU_SELECTION_CALLBACK callback in callbacks){
				callback();
			}
		}
	}
	public void OnHeartsSelected(){
		CallCallbacks(CoinConverterMenuOptions.Hearts);
	}
	public void OnMissilesSelected(){
		CallCallbacks(CoinConverterMenuOptions.Missiles);
	}
	public void OnM134BulletsSelected(){
		CallCallbacks(CoinConverterMenuOptions.M134Bullets);
	}

	public void OnSimpleGunBulletsSelected(){
		CallCallbacks(CoinConverterMenuOptions.SimpleGunBullets);
	}

	public void OnOkSelected(){
		// The menu is hidden before the callbacks run, so a callback that shows a menu again is
		// not undone by this call.
		ShowMenu(false);
		CallCallbacks(CoinConverterMenuOptions.OkButton);
	}
	public void OnPurchaseCoinsSelected(){
		ShowMenu(false);
		CallCallbacks(CoinConverterMenuOptions.PurchaseCoinsButton);
	}

	public override void RegisterCallback(int option, MENU_SELECTION_CALLBACK callback){
		// An int that names no CoinConverterMenuOptions value is ignored without an error.
		if(System.Enum.IsDefined(typeof(CoinConverterMenuOptions), option)){
			AddToCallbackList((CoinConverterMenuOptions)option, callback);
		}
	}
	private void AddToCallbackList(CoinConverterMenuOptions option, MENU_SELECTION_CALLBACK callback){
		List<MENU_SELECTION_CALLBACK> callbacks;
    	if(optionCallbacks.ContainsKey(option)){
      		callbacks = optionCallbacks[option];
    	}
    	else{
      		callbacks = new List<MENU_SELECTION_CALLBACK>();
      		optionCallbacks.Add(option,callbacks);
    	}
    	callbacks.Add(callback);
  	}
  	private List<MENU_SELECTION_CALLBACK> GetCallbackList(CoinConverterMenuOptions option){
    	if(optionCallbacks.ContainsKey(option)){
      		return optionCallbacks[option];
    	}
    	return null;
  }

  	public void SetCount(CoinConverterMenuOptions option, int count){
		SetCount(option, count, false, false);
  	}
	public void SetCount(CoinConverterMenuOptions option, int count, bool isPack, bool isCoin){
		// When isPack is true the Coins option has no case and is ignored; when isPack is false,
		// isCoin has no effect.
		if(isPack){
			switch(option){
				case CoinConverterMenuOptions.Hearts:if(isCoin){heartCoins.SetCount(count);} else {hearts.SetCount(count);} break;
				case CoinConverterMenuOptions.Missiles: if(isCoin){missileCoins.SetCount(count);} else {missiles.SetCount(count);} break;
				case CoinConverterMenuOptions.M134Bullets: if(isCoin){m134BulletCoins.SetCount(count);} else {m134Bullets.SetCount(count);} break;
				case CoinConverterMenuOptions.SimpleGunBullets: if(isCoin){simpleGunBulletCoins.SetCount(count);} else {simpleGunBullets.SetCount(count);} break;
			}
		}
		else{
			switch(option){
				case CoinConverterMenuOptions.Coins: coins.SetCount(count);break;
				case CoinConverterMenuOptions.Hearts: heartsCount.SetCount(count); break;
				case CoinConverterMenuOptions.Missiles: missilesCount.SetCount(count); break;
				case CoinConverterMenuOptions.M134Bullets: m134BulletsCount.SetCount(count); break;
				case CoinConverterMenuOptions.SimpleGunBullets: simpleGunBulletsCount.SetCount(count); break;
			}
		}
  	}

	public int GetCount(CoinConverterMenuOptions option){
		return GetCount(option, false, false);
	}
	public int GetCount(CoinConverterMenuOptions option,bool isPack, bool isCoin){
		if(isPack){
			switch(option){
				case CoinConverterMenuOptions.Hearts: return isCoin ? heartCoins.GetCount(): hearts.GetCount();
				case CoinConverterMenuOptions.Missiles: return isCoin ? missileCoins.GetCount(): missiles.GetCount();
				case CoinConverterMenuOptions.M134Bullets: return isCoin ? m134BulletCoins.GetCount(): m134Bullets.GetCount();
				case CoinConverterMenuOptions.SimpleGunBullets: return isCoin ? simpleGunBulletCoins.GetCount(): simpleGunBullets.GetCount();
			}
		}
		else{
			switch(option){
				case CoinConverterMenuOptions.Coins: return coins.GetCount();
				case CoinConverterMenuOptions.Hearts: return heartsCount.GetCount();
				case CoinConverterMenuOptions.Missiles: return missilesCount.GetCount();
				case CoinConverterMenuOptions.M134Bullets: return m134BulletsCount.GetCount();
				case CoinConverterMenuOptions.SimpleGunBullets: return simpleGunBulletsCount.GetCount();
			}
		}
		// Reached for combinations that have no matching field, such as Coins with isPack true,
		// which therefore read as 0.
		return 0;
	}
}
