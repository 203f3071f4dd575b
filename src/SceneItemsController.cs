/*
 * Drives the three scene buttons (Lawn, City, Dessert) of a scene menu, together with their
 * purchase buttons, price labels and highlight sprites. Start caches each button's current sprite
 * as its normal look and its pressed sprite as its highlight look; HighlightScene then swaps
 * between the two. SetItemPurchased records each scene's purchase state and switches which button
 * the player can use. Other objects register callbacks per scene, in one list for selection and
 * one for purchase, and the public On... handlers run them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneItemsController : MonoBehaviour {
    /// <summary>
    /// Fetched in Awake; IsOpen reads and writes this animator, so IsOpen is usable only after
    /// Awake.
    /// </summary>
    Animator animator;
    CanvasGroup canvasGroup;

    [SerializeField]
    private Button lawn;

    [SerializeField]
    private Button city;

    [SerializeField]
    private Button dessert;

    [SerializeField]
    private GameObject lawnPurchaseButton;

    [SerializeField]
    private GameObject cityPurchaseButton;

    [SerializeField]
    private GameObject dessertPurchaseButton;

    /// <summary>
    /// Normal and highlight sprites are filled in Start from the inspector setup, so any
    /// highlighting before Start uses null sprites.
    /// </summary>
    Sprite lawnSprite;
    Sprite citySprite;
    Sprite dessertSprite;
    Sprite highlightLawnSprite;
    Sprite highlightCitySprite;
    Sprite highlightDessertSprite;

    [SerializeField]
    private Text lawnPriceText;

    [SerializeField]
    private Text cityPriceText;

    [SerializeField]
    private Text dessertPriceText;

    /// <summary>
    /// Created lazily on the first RegisterCallback of each kind; each scene maps to callbacks kept
    /// in registration order.
    /// </summary>
    Dictionary<SceneItems, List<SCENE_SELECTION_CALLBACK>> sceneSelectionCallbacks;
    Dictionary<SceneItems, List<SCENE_SELECTION_CALLBACK>> purchaseSceneCallbacks;

    /// <summary>
    /// Filled only through SetItemPurchased; scenes never passed to it read as not purchased.
    /// </summary>
    Dictionary<SceneItems, bool> scenePurchaseStatus;

    /// <summary>
    /// Backed by the animator's "IsOpen" bool parameter, so the open state lives in the Animator
    /// and the animator controller decides how it shows.
    /// </summary>
    public bool IsOpen
    {
        get { return animator.GetBool("IsOpen"); }
        set { animator.SetBool("IsOpen", value); }
    }

    public void ShowMenu(bool show)
    {
        IsOpen = show;
    }

    public virtual void Awake()
    {
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Start()
    {
        lawnSprite = lawn.image.sprite;
        citySprite = city.image.sprite;
        dessertSprite = dessert.image.sprite;
        highlightLawnSprite = lawn.spriteState.pressedSprite;
        highlightCitySprite = city.spriteState.pressedSprite;
        highlightDessertSprite = dessert.spriteState.pressedSprite;
    }

    /// <summary>
    /// A purchased scene hides its purchase button and makes its scene button clickable; an
    /// unpurchased one does the reverse. For example, (City, false) shows the City purchase button
    /// and makes the City button non-interactable.
    /// </summary>
    public void SetItemPurchased(SceneItems scene, bool isPurchased)
    {
        GameObject purchaseButton = GetScenePurchaseButtonObj(scene);
        if(purchaseButton != null)
            purchaseButton.SetActive(!isPurchased);

        Button button = GetSceneButton(scene);
        if (button != null)
            button.interactable = isPurchased;

        // Created on first use, so the stored value for a scene always reflects the latest call.
        if (scenePurchaseStatus == null)
            scenePurchaseStatus = new Dictionary<SceneItems, bool>();
        if (scenePurchaseStatus.ContainsKey(scene))
            scenePurchaseStatus[scene] = isPurchased;
        else
            scenePurchaseStatus.Add(scene, isPurchased);
    }

    /// <summary>
    /// The label is the only place the price is kept; GetScenePrice reads it back from here.
    /// </summary>
    public void SetScenePrice(SceneItems scene, int priceCoins)
    {
        Text text = GetScenePriceText(scene);

        text.text = priceCoins.ToString();
    }

    /// <summary>
    /// Parses the label text written by SetScenePrice, so 500 stored as "500" reads back as 500;
    /// int.Parse throws if the label holds anything but an integer.
    /// </summary>
    public int GetScenePrice(SceneItems scene)
    {
        Text text = GetScenePriceText(scene);

        return int.Parse(text.text);
    }

    /// <summary>
    /// Unknown scenes report false, so a scene counts as owned only after SetItemPurchased(scene,
    /// true).
    /// </summary>
    public bool IsScenePurchased(SceneItems scene)
    {
        if (scenePurchaseStatus.ContainsKey(scene))
        {
            return scenePurchaseStatus[scene];
        }

        return false;
    }

    /// <summary>
    /// Marks the scene owned and shows it as the current selection in one step.
    /// </summary>
    public void SetDefaultPurchasedScene(SceneItems scene)
    {
        SetItemPurchased(scene, true);
        HighlightScene(scene);
    }

    /// <summary>
    /// Resets every scene button to its normal sprite and then gives only the chosen scene its
    /// highlight sprite, so at most one scene looks selected. Every SceneItems value must map to a
    /// button in GetSceneButton, since the reset reaches each button's image.
    /// </summary>
    private void HighlightScene(SceneItems scene)
    {
        // Reset all sprite
        SceneItems[] array = (SceneItems[])Enum.GetValues(typeof(SceneItems));
        foreach(SceneItems item in array)
        {
            GetSceneButton(item).image.sprite = GetSceneNormalSprite(item);
        }

        GetSceneButton(scene).image.sprite = GetSceneHighlightSprite(scene);
    }

    /// <summary>
    /// The GetScene... lookups map each enum value to its inspector reference and return null for
    /// any value not listed.
    /// </summary>
    private Button GetSceneButton(SceneItems scene)
    {
        switch (scene)
        {
            case SceneItems.Lawn:
                return lawn;
            case SceneItems.City:
                return city;
            case SceneItems.Dessert:
                return dessert;
            default:
                return null;
        }
    }

    private Text GetScenePriceText(SceneItems sceneId)
    {
        switch (sceneId)
        {
            case SceneItems.Lawn:
                return lawnPriceText;
            case SceneItems.City:
                return cityPriceText;
            case SceneItems.Dessert:
                return dessertPriceText;
            default:
                return null;
        }
    }

    private Sprite GetSceneHighlightSprite(SceneItems scene)
    {
        switch (scene)
        {
            case SceneItems.Lawn:
                return highlightLawnSprite;
            case SceneItems.City:
                return highlightCitySprite;
            case SceneItems.Dessert:
                return highlightDessertSprite;
            default:
                return null;
        }
    }

    private Sprite GetSceneNormalSprite(SceneItems sceneId)
    {
        switch (sceneId)
        {
            case SceneItems.Lawn:
                return lawnSprite;
            case SceneItems.City:
                return citySprite;
            case SceneItems.Dessert:
                return dessertSprite;
            default:
                return null;
        }
    }

    private GameObject GetScenePurchaseButtonObj(SceneItems sceneId)
    {
        switch (sceneId)
        {
            case SceneItems.Lawn:
                return lawnPurchaseButton;
            case SceneItems.City:
                return cityPurchaseButton;
            case SceneItems.Dessert:
                return dessertPurchaseButton;
            default:
                return null;
        }
    }

    /// <summary>
    /// Selecting a scene highlights it first and then runs the selection callbacks; the purchase
    /// handlers below run only purchase callbacks and change no highlight.
    /// </summary>
    public void OnLawnSceneSelected()
    {
        HighlightScene(SceneItems.Lawn);
        CallCallback(SceneItems.Lawn, false);
    }

    public void OnCitySceneSelected()
    {
        HighlightScene(SceneItems.City);
        CallCallback(SceneItems.City, false);
    }

    public void OnDessertSceneSelected()
    {
        HighlightScene(SceneItems.Dessert);
        CallCallback(SceneItems.Dessert, false);
    }

    public void OnLawnScenePurchaseSelected()
    {
        CallCallback(SceneItems.Lawn, true);
    }

    public void OnDessertScenePurchaseSelected()
    {
        CallCallback(SceneItems.Dessert, true);
    }

    public void OnCityScenePurchaseSelected()
    {
        CallCallback(SceneItems.City, true);
    }

    /// <summary>
    /// Appends to the list for the scene and kind, creating the dictionary and list when missing.
    /// Registering the same callback twice adds it twice, and CallCallback then runs it twice.
    /// </summary>
    public void RegisterCallback(SceneItems scene, SCENE_SELECTION_CALLBACK callback, bool isPurchaseSceneCallback)
    {
        List<SCENE_SELECTION_CALLBACK> callbackList;

        if (isPurchaseSceneCallback)
        {
            if (purchaseSceneCallbacks == null)
            {
                purchaseSceneCallbacks = new Dictionary<SceneItems, List<SCENE_SELECTION_CALLBACK>>();
            }

            if (purchaseSceneCallbacks.ContainsKey(scene))
            {
                callbackList = purchaseSceneCallbacks[scene];
            }
            else
            {
                callbackList = new List<SCENE_SELECTION_CALLBACK>();
                purchaseSceneCallbacks.Add(scene, callbackList);
            }
        }
        else
        {
            if (sceneSelectionCallbacks == null)
            {
                sceneSelectionCallbacks = new Dictionary<SceneItems, List<SCENE_SELECTION_CALLBACK>>();
            }

            if (sceneSelectionCallbacks.ContainsKey(scene))
            {
                callbackList = sceneSelectionCallbacks[scene];
            }
            else
            {
                callbackList = new List<SCENE_SELECTION_CALLBACK>();
                sceneSelectionCallbacks.Add(scene, callbackList);
            }
        }

        callbackList.Add(callback);
    }

    /// <summary>
    /// Returns null when no callback of that kind was ever registered for the scene.
    /// </summary>
    List<SCENE_SELECTION_CALLBACK> GetCallbackList(SceneItems option, bool isPurchaseSceneCallback)
    {
        if (isPurchaseSceneCallback)
        {
            if (purchaseSceneCallbacks.ContainsKey(option))
            {
                return purchaseSceneCallbacks[option];
            }
        }else
        {
            if (sceneSelectionCallbacks.ContainsKey(option))
            {
                return sceneSelectionCallbacks[option];
            }
        }
        
        return null;
    }

   /// <summary>
   /// Runs the matching callbacks in registration order and does nothing when the scene has none.
   /// </summary>
   void CallCallback(SceneItems option, bool isPurchaseSceneCallback)
    {
        List<SCENE_SELECTION_CALLBACK> callbackList = GetCallbackList(option, isPurchaseSceneCallback);
        if(callbackList != null)
        {
            foreach(SCENE_SELECTION_CALLBACK callback in callbackList)
            {
                Debug.Log("purchase122 callback:" + callback);
                callback();
            }
        }
    }
}
