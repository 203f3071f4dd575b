/*
 * One shop entry whose purchased, enabled and price state are kept in dictionaries, created on
 * first write. Setters only record state; UpdatePurchaseStatus reads it for one player and redraws
 * the title, buy button, background sprite and price text. The buy button handler runs every
 * registered callback. Start caches the background sprite that UpdatePurchaseStatus restores for
 * unbought items, so Start should run before the first redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using PLAYER_ID = System.Int32;

public class PurchaseItem : MonoBehaviour
{
    /// <summary>
    /// Contract for a menu that owns several entries addressed by integer item id, as GunsMenu
    /// does.
    /// </summary>
    public interface IPurchaseItem
    {
        void SetItemPurchased(PLAYER_ID id, int itemId, bool isPurchased);
        PurchaseItem GetItem(int itemId);
        string GetItemTitle(int itemId);
        void UpdatePurchaseStatus(PLAYER_ID id);
        void RegisterCallback(int itemId, PURCHASE_ITEM_CALLBACK callback);
        bool IsItemPurchased(PLAYER_ID id, int itemId);
    }

    [SerializeField] Image itemTagBg;
    /// <summary>
    /// When true, a bought item's buy button is hidden, not just disabled.
    /// </summary>
    [SerializeField] bool hideBuyBtnOnPurchase = true;
    [SerializeField] Sprite boughtBg;
    [SerializeField] Sprite disabledBg;
    [SerializeField] string priceAppendFront = "$";
    [SerializeField] Sprite highlightedSprite;
    /// <summary>
    /// Text shown in place of the price while the item is disabled for the player.
    /// </summary>
    [SerializeField] string disabledNotice = string.Empty;
    /// <summary>
    /// Captured from itemTagBg in Start, so that an unbought item can go back to its original look.
    /// </summary>
    Sprite defaultBg;
    [SerializeField] GameObject buyButton;
    [SerializeField] TextCountController itemText;
    [SerializeField] TextCountController priceText;

    Dictionary<PLAYER_ID, bool> purchaseStatusList;
    Dictionary<int, int> priceList;
    Dictionary<PLAYER_ID, bool> enabledList;

    List<PURCHASE_ITEM_CALLBACK> callbackList;

    public void Start()
    {
        defaultBg = itemTagBg.sprite;

        priceText.SetCount(0);
    }

    /// <summary>
    /// Inserts or overwrites the flag for the player; repeated calls keep only the last value.
    /// </summary>
    public void SetItemPurchased(PLAYER_ID id, bool bought)
    {
        if (purchaseStatusList == null)
        {
            purchaseStatusList = new Dictionary<PLAYER_ID, bool>();
        }

        if (purchaseStatusList.ContainsKey(id))
        {
            purchaseStatusList[id] = bought;
        }
        else
        {
            purchaseStatusList.Add(id, bought);
        }
    }

    /// <summary>
    /// Inserts or overwrites the amount stored under the given key.
    /// </summary>
    public void SetPriceTag(int item, int amount)
    {
        if (priceList == null)
        {
            priceList = new Dictionary<int, int>();
        }

        if (priceList.ContainsKey(item))
        {
            priceList[item] = amount;
        }
        else
        {
            priceList.Add(item, amount);
        }
    }

    /// <summary>
    /// Returns 0 for keys with no stored amount.
    /// </summary>
    public int GetPrice(int item)
    {
        if (priceList.ContainsKey(item))
        {
            return priceList[item];
        }

        return 0;
    }

    public void UpdatePurchaseStatus(PLAYER_ID id, string itemName)
    {
        itemText.SetText(itemName);

        // Players with no recorded state count as enabled and not purchased.
        bool enabled = true;
        bool status = false;

        int price = 0;

        if (enabledList != null)
        {
            if (enabledList.ContainsKey(id))
            {
                enabled = enabledList[id];
            }
        }

        if (purchaseStatusList != null)
        {
            if (purchaseStatusList.ContainsKey(id))
            {
                status = purchaseStatusList[id];
            }
        }

        // If the player is enabled and has not bought the item, the button stays interactable and
        // visible. If bought, it becomes non-interactable and, with hideBuyBtnOnPurchase, hidden.
        // If disabled, it stays non-interactable whatever the purchase state.
        if (buyButton != null)
        {
            if (enabled)
            {
                buyButton.GetComponent<Button>().interactable = !status;
            }
            else
            {
                buyButton.GetComponent<Button>().interactable = false;
            }

            if (hideBuyBtnOnPurchase)
            {
                buyButton.SetActive(!status);
            }
        }

        // A bought item shows boughtBg and hides the price.
        if (status)
        {
            if (itemTagBg != null)
            {
                itemTagBg.sprite = boughtBg;
            }
            
            if (priceText != null)
            {
                priceText.SetEnabled(false);
            }
        }
        else
        {
            if (itemTagBg != null)
            {
                itemTagBg.sprite = defaultBg;
            }

            // The price is read from priceList under the id argument. It stays 0 when that key is
            // absent or no price was ever set.
            if (priceList != null)
            {
                if (priceList.ContainsKey(id))
                {
                    price = priceList[id];
                }
            }

            if (priceText != null)
            {
                priceText.SetEnabled(true);

                if (enabled)
                {
                    priceText.SetCount(price);
                }
                else
                {
                    // A disabled, unbought item shows disabledNotice instead of a number. It also
                    // shows disabledBg if one is assigned, replacing the default background set
                    // above.
                    priceText.SetText(disabledNotice);

                    if (itemTagBg != null)
                    {
                        if (disabledBg != null)
                        {
                            itemTagBg.sprite = disabledBg;
                        }
                    }
                }
            }
        }
    }

    public void RegisterPurchaseItemCallback(PURCHASE_ITEM_CALLBACK callback)
    {
        if (callbackList == null)
        {
            callbackList = new List<PURCHASE_ITEM_CALLBACK>();
        }

        callbackList.Add(callback);
    }

    /// <summary>
    /// Callbacks run in registration order; nothing happens when none are registered.
    /// </summary>
    public void OnPurchaseButtonPressed()
    {
        if (callbackList != null)
        {
            if (callbackList.Count > 0)
            {
                foreach (PURCHASE_ITEM_CALLBACK callback in callbackList)
                {
                    callback.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Players with no recorded state count as not purchased.
    /// </summary>
    public bool IsPurchased(PLAYER_ID id)
    {
        if (purchaseStatusList != null)
        {
            if (purchaseStatusList.ContainsKey(id))
            {
                return purchaseStatusList[id];
            }
        }

        return false;
    }

    /// <summary>
    /// The flag is only recorded here; the button and price react on the next UpdatePurchaseStatus
    /// call.
    /// </summary>
    public void SetItemEnabled(PLAYER_ID id, bool enable)
    {
        if (enabledList == null)
        {
            enabledList = new Dictionary<PLAYER_ID, bool>();
        }

        if (enabledList.ContainsKey(id))
        {
            enabledList[id] = enable;
        }
        else
        {
            enabledList.Add(id, enable);
        }
    }

    public void SetSelected(PLAYER_ID id, bool selected)
    {
    }
}
