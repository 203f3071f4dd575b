/*
 * Keeps one menu from menuList open at a time. Whenever another menu is shown, it hides the
 * current one and remembers it as previous.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {

	public List<Menu> menuList;
	private Menu currentMenu;
	private Menu previousMenu;

	[SerializeField]
	private int menuId;

	private void Start(){
		if(menuList!=null && menuList.Count > 0){
			foreach(var m in menuList){
				m.ShowMenu(false);
			}
			// An out-of-range menuId leaves every menu hidden.
			if(menuId < 0 || menuId >= menuList.Count)
				return;
			currentMenu=menuList[menuId];
			if(currentMenu!=null){
				ShowMenu(currentMenu);
			}
		}
	}

	public void ShowMenu(MenuType menuType){
		foreach(Menu m in menuList){
			if(m.GetMenuType() == menuType){
				// Every menu with the type is shown in turn, so with duplicates the last one ends
				// up current.
				ShowMenu(m);
			}
		}
	}

	public Menu GetCurrentMenu(){
		if(currentMenu != null){
			return currentMenu;
		}
		return null;
	}

	public Menu GetPreviousMenu(){
		return previousMenu;
	}

	public bool IsMenuDisplayed(){
		if(currentMenu != null){
			return currentMenu.IsOpen;
		}
		return false;
	}
	public void ShowCurrentMenu(bool show){
		currentMenu.ShowMenu(show);
	}

	public void ShowMenu(Menu menu){
		if(currentMenu!=null){
			// previousMenu changes only when a menu was already current, so the first menu shown
			// leaves it null.
			previousMenu=currentMenu;
			currentMenu.ShowMenu(false);
		}
		currentMenu=menu;
		currentMenu.ShowMenu(true);
	}

	public Menu GetMenu(MenuType menuType){
		foreach(Menu m in menuList){
			if(m.GetMenuType() == menuType){
				return m;
			}
		}
		// Null when no menu has the type, in which case RegisterMenuOptionCallback does nothing.
		return null;
	}

	/**
	 * All the menus register for callback for each of their menu button.
	 * **/
	public void RegisterMenuOptionCallback(MenuType menuType,int menuOption,MENU_SELECTION_CALLBACK callback){
		Menu menu=GetMenu(menuType);
		if(menu!=null)
			menu.RegisterCallback(menuOption,callback);
	}

	public void EnableMenu(bool enable){
		gameObject.SetActive(enable);
	}
}
