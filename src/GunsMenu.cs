/*
 * Gun shop panel that treats integer item ids as GunType values and maps each to the PurchaseItem
 * entry for that gun. It forwards purchase state, titles and callbacks to that entry. Every public
 * method resolves its id through GetItem, so undefined ids or gun types without an entry are
 * ignored or give false. Visibility is driven by an Animator bool plus the CanvasGroup, and Awake
 * starts the panel hidden.
 */
using UnityEngine;
using UnityEngine.UI;

using PLAYER_ID = System.Int32;

public class GunsMenu : MonoBehaviour, PurchaseItem.IPurchaseItem
{
    [SerializeField] PurchaseItem missileLauncher;
    [SerializeField] PurchaseItem m134Gun;
    [SerializeField] Button buyBulletsButton;

    Animator animator;
    CanvasGroup canvasGroup;

    MenuType menuType;

    /// <summary>
    /// Reads and writes the animator parameter named IsOpen, so the Animator component must be
    /// present.
    /// </summary>
    public bool IsOpen
    {
        get { return animator.GetBool("IsOpen"); }
        set { animator.SetBool("IsOpen", value); }
    }

    public virtual void Awake()
    {
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();

        RectTransform rect = GetComponent<RectTransform>();
        // Zeroing both offsets makes the panel fill its anchors exactly.
        rect.offsetMax = rect.offsetMin = Vector2.zero;

        ShowMenu(false);
    }

    public void ShowMenu(bool show)
    {
        IsOpen = show;
        // A closed panel stops taking raycasts and input, even while the closing animation still
        // draws it.
        canvasGroup.blocksRaycasts = show;
        canvasGroup.interactable = show;
    }

    public void SetItemPurchased(PLAYER_ID id, int itemId, bool isPurchased)
    {
        PurchaseItem item = GetItem(itemId);

        if (item != null)
        {
            item.SetItemPurchased(id, isPurchased);
        }
    }

    public PurchaseItem GetItem(int itemId)
    {
        // The int is checked before the cast, because casting an arbitrary int to an enum does not
        // fail on its own.
        if (!System.Enum.IsDefined(typeof(GunType), itemId))
        {
            return null;
        }

        GunType itemType = (GunType)itemId;

        switch (itemType)
        {
            case GunType.MissileLauncher:
                {
                    return missileLauncher;
                }

            case GunType.M134:
                {
                    return m134Gun;
                }
        }

        return null;
    }

    public string GetItemTitle(int itemId)
    {
        if (!System.Enum.IsDefined(typeof(GunType), itemId))
        {
            return string.Empty;
        }

        GunType itemType = (GunType)itemId;

        switch (itemType)
        {
            case GunType.MissileLauncher:
                {
                    return "Missile Launcher";
                }

            case GunType.M134:
                {
                    return "M134 Machine Gun";
                }
        }

        return string.Empty;
    }

    public void UpdatePurchaseStatus(PLAYER_ID id)
    {
        // Walks every GunType value and skips values that GetItem maps to no entry. Each remaining
        // entry is refreshed for the player with its display title.
        GunType[] gunTypes = (GunType[])System.Enum.GetValues(typeof(GunType));

        for (int i = 0; i < gunTypes.Length; i++)
        {
            PurchaseItem item = GetItem((int)gunTypes[i]);

            if (item != null)
            {
                item.UpdatePurchaseStatus(id, GetItemTitle((int)gunTypes[i]));
            }
        }
    }

    public void RegisterCallback(int itemId, PURCHASE_ITEM_CALLBACK callback)
    {
        PurchaseItem item = GetItem(itemId);

        if (item != null)
        {
            item.RegisterPurchaseItemCallback(callback);
        }
    }

    public bool IsItemPurchased(PLAYER_ID id, int itemId)
    {
        PurchaseItem item = GetItem(itemId);

        if (item != null)
        {
            return item.IsPurchased(id);
        }

        return false;
    }
}
