/*
 * Each main-menu button hides the menu and then runs every callback registered for its option, in
 * the order they were registered. Callbacks arrive through RegisterCallback as an integer option
 * and are kept per option in a dictionary that exists only after Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : Menu 
{
	Dictionary<MainMenuOptions, List<MENU_SELECTION_CALLBACK>> optionCallbacks;

	public override void Awake()
	{
		base.Awake();
		SetMenuType(MenuType.MainMenu);
		optionCallbacks = new Dictionary<MainMenuOptions, List<MENU_SELECTION_CALLBACK>>();
	}

	public void OnPlaySelected()
	{
		ShowMenu(false);
		CallCallback(MainMenuOptions.Play);
	}

	public void OnOptionsSelected()
	{
		ShowMenu(false);
		CallCallback(MainMenuOptions.Options);
	}

	public void OnTitleButtonSelected()
	{
		ShowMenu(false);
		CallCallback(MainMenuOptions.TitleButton);
	}

	public void OnInfoButtonSelected()
	{
		ShowMenu(false);
		CallCallback(MainMenuOptions.InfoButton);
	}

	public void OnQuitButtonSeleced()
	{
		ShowMenu(false);
		CallCallback(MainMenuOptions.QuitButton);
	}


	void CallCallback(MainMenuOptions option)
	{
		List<MENU_SELECTION_CALLBACK> callbacks = GetCallbackList(option);
		
		if(callbacks != null)
		{
			foreach(MENU_SELECTION_CALLBACK c in callbacks)
			{
				c();
			}
		}
	}

	
	public override void RegisterCallback(int option, MENU_SELECTION_CALLBACK callback)
	{
		// An int matching no MainMenuOptions member is dropped without error; registering the same
		// callback twice makes it run twice per selection.
		if(System.Enum.IsDefined(typeof(MainMenuOptions), option))
			AddToCallbackList((MainMenuOptions)option, callback);
		
	}
	
	void AddToCallbackList(MainMenuOptions option, MENU_SELECTION_CALLBACK callback)
	{
		List<MENU_SELECTION_CALLBACK> list;
		
		if(optionCallbacks.ContainsKey(option))
		{
			list = optionCallbacks[option];
		}
		else
		{
			list = new List<MENU_SELECTION_CALLBACK>();
			optionCallbacks.Add(option, list);
		}
		
		// A list is created the first time an option is registered, so lists exist only for
		// options that have at least one callback.
		list.Add(callback);
	}
	
	List<MENU_SELECTION_CALLBACK> GetCallbackList(MainMenuOptions option)
	{
		
		if(optionCallbacks.ContainsKey(option))
		{
			return optionCallbacks[option];
		}
		
		// Null rather than an empty list marks an option with no callbacks, and CallCallback
		// checks for it.
		return null;
	}
}
