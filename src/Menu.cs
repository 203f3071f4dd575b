using UnityEngine;

/// <summary>
/// Base for menus opened and closed through the animator's IsOpen flag.
/// </summary>
public abstract class Menu : MonoBehaviour {

	private Animator animator;
	private CanvasGroup canvasGroup;
	private MenuType menuType;

	public bool IsOpen
	{
		get { return animator.GetBool("IsOpen"); }
		set { 
			animator.SetBool("IsOpen", value); }
	}
	public virtual void Awake(){
		animator = GetComponent<Animator>();
		canvasGroup = GetComponent<CanvasGroup>();
	}
	public virtual void Start(){

	}

	public virtual void Update(){
	
	}

	public MenuType GetMenuType(){
		return menuType;
	}

	public void SetMenuType(MenuType menuType){
		this.menuType=menuType;
	}

	public void SetEnabled(bool enable){
		gameObject.SetActive(enable);
	}

	public void ShowMenu(bool show){
		// Runs the init callback before opening, so preferences load before the menu shows.
		if(show)Initialize();
		IsOpen=show;
		// A hidden menu neither blocks nor takes input.
		canvasGroup.blocksRaycasts=show;
		canvasGroup.interactable=show;
	}

	private MENU_SELECTION_CALLBACK initCallback; 
	/**
	 * Registers a callback which is executed just when the menu is initialized.ShowMenu(true);
	 **/
	public void RegisterInitCallback(MENU_SELECTION_CALLBACK initCallback){
		this.initCallback=initCallback;
	}
	/**This is called when the menu is init.Useful to load preferences and
	 * initialize UI elements.**/
	protected void Initialize(){
		if(initCallback != null)
			initCallback();
	}
	public abstract void RegisterCallback(int option,MENU_SELECTION_CALLBACK callback);
}
