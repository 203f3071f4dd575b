/*
 * Gives the quit window's Yes and No buttons the same scheme as the main menu: hide the window,
 * then run the callbacks registered for that option in registration order.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuitGameWindow : Menu 
{
	Dictionary<QuitGameWindowOptions, List<MENU_SELECTION_CALLBACK>> optionCallbacks;
	
	public override void Awake()
	{
		base.Awake();
		SetMenuType(MenuType.QuitGameWindowMenu);
		optionCallbacks = new Dictionary<QuitGameWindowOptions, List<MENU_SELECTION_CALLBACK>>();
	}
	
	public void OnYesSelected()
	{
		ShowMenu(false);
		CallCallback(QuitGameWindowOptions.Yes);
	}
	
	public void OnNoSelected()
	{
		ShowMenu(false);
		CallCallback(QuitGameWindowOptions.No);
	}
	
	void CallCallback(QuitGameWindowOptions option)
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
		// Ints outside QuitGameWindowOptions are ignored; a callback registered twice runs twice.
		if(System.Enum.IsDefined(typeof(QuitGameWindowOptions), option))
			AddToCallbackList((QuitGameWindowOptions)option, callback);
		
	}
	
	void AddToCallbackList(QuitGameWindowOptions option, MENU_SELECTION_CALLBACK callback)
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
		
		list.Add(callback);
	}
	
	List<MENU_SELECTION_CALLBACK> GetCallbackList(QuitGameWindowOptions option)
	{
		
		if(optionCallbacks.ContainsKey(option))
		{
			return optionCallbacks[option];
		}
		
		// Null means no callback was registered for this option, and CallCallback then does
		// nothing.
		return null;
	}
}
