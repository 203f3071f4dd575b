/*
 * Pause screen that hides itself and notifies subscribers when Resume, Options or Store is chosen,
 * and notifies without hiding when EndGame is chosen. Subscribers register per PauseMenuOptions
 * value through RegisterCallback and are called in registration order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : Menu
{

	Dictionary<PauseMenuOptions, List<MENU_SELECTION_CALLBACK>> optionCallbacks;

	public override void Awake ()
	{
		base.Awake ();
		SetMenuType (MenuType.PauseMenu);

		optionCallbacks = new Dictionary<PauseMenuOptions, List<MENU_SELECTION_CALLBACK>> ();
	}

	/// <summary>
	/// Empty override, so Menu.Start does not run for this menu.
	/// </summary>
	public override void Start ()
	{

	}

	public void OnResumeSelected()
	{
		ShowMenu (false);
		CallCallbacks(PauseMenuOptions.Resume);
	}

	public void OnOptionsSelected()
	{
		ShowMenu (false);
		CallCallbacks(PauseMenuOptions.Options);
	}

	public void OnStoreSelected()
	{
		ShowMenu (false);
		CallCallbacks(PauseMenuOptions.Store);
	}

	public void OnEndGameSelected()
	{
		CallCallbacks(PauseMenuOptions.EndGame);
	}

	/// <summary>
	/// Options with no registrations are skipped.
	/// </summary>
	void CallCallbacks(PauseMenuOptions option)
	{
		List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (option);
		if (callbackList != null) 
		{
			foreach (MENU_SELECTION_CALLBACK callback in callbackList) 
			{
				callback ();
			}
		}
	}

	/// <summary>
	/// Int values not defined in PauseMenuOptions are ignored without error.
	/// </summary>
	public override void RegisterCallback (int option, MENU_SELECTION_CALLBACK callback)
	{
		if (Enum.IsDefined (typeof(PauseMenuOptions), option)) 
		{
			AddToCallbackList ((PauseMenuOptions)option, callback);
		}
	}

	private void AddToCallbackList(PauseMenuOptions option, MENU_SELECTION_CALLBACK callback)
	{
		List<MENU_SELECTION_CALLBACK> callbackList;
		if (optionCallbacks.ContainsKey (option)) 
		{
			callbackList = optionCallbacks [option];
		} 
		else 
		{
			callbackList = new List<MENU_SELECTION_CALLBACK> ();
			optionCallbacks.Add (option, callbackList);
		}
		callbackList.Add (callback);
	}

	/// <summary>
	/// Assumes Awake has created the dictionary; any handler called before Awake throws here.
	/// </summary>
	List<MENU_SELECTION_CALLBACK> GetCallbackList(PauseMenuOptions option)
	{
		if (optionCallbacks.ContainsKey (option)) {
			return optionCallbacks [option];
		}
		return null;
	}
}
