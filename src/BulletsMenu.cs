/*
 * Shows ammunition counts and coin costs for three ammo types, and passes button presses on to
 * listeners registered per option. Button handlers call CallCallbacks, which finds the list for
 * that option in a dictionary that RegisterCallback fills. SetCount and GetCount use an option
 * plus an isCoin flag to reach one of six text counters. The callback dictionary is created in
 * Awake, so registering must happen after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BulletsMenu : Menu {
    [SerializeField] TextCountController missiles;
    [SerializeField] TextCountController missileCoins;

    [SerializeField] TextCountController m134Bullets;
    [SerializeField] TextCountController m134BulletCoins;
    
    [SerializeField] TextCountController simpleGunBullets;
    [SerializeField] TextCountController simpleGunBulletCoins;

    [SerializeField] Button missileButton;
    [SerializeField] Button m134BulletButton;
    [SerializeField] Button simpleGunBulletButton;

    /// <summary>
    /// Holds one list per option, created the first time that option gets a callback. Options that
    /// nobody registered for have no key at all.
    /// </summary>
    Dictionary<BulletsMenuOptions, List<MENU_SELECTION_CALLBACK>> callbacks;

    public override void Awake()
    {
        // Base setup runs first, then the menu type is set and the empty callback table is
        // created.
        base.Awake();
        SetMenuType(MenuType.BulletsMenu);
        callbacks = new Dictionary<BulletsMenuOptions, List<MENU_SELECTION_CALLBACK>>();
    }

    /// <summary>
    /// Overrides the base Start with an empty body, so the base class Start does not run for this
    /// menu.
    /// </summary>
    public override void Start()
    {
    }

    void CallCallbacks(BulletsMenuOptions option)
    {
        // Null means no listener was ever registered for this option, and the press is then
        // ignored.
        List<MENU_SELECTION_CALLBACK> callbacklist = GetCallbackList(option);

        if (callbacklist != null)
        {
            // Listeners run in the order they were registered; a listener added twice runs twice.
            foreach (MENU_SELECTION_CALLBACK callback in callbacklist)
            {
                callback.Invoke();
            }
        }
    }
    
    public void OnMissilesSelected()
    {
        CallCallbacks(BulletsMenuOptions.Missiles);
    }

    public void OnM134BulletsSelected()
    {
        CallCallbacks(BulletsMenuOptions.M134Bullets);
    }

    public void OnSimpleGunBulletsSelected()
    {
        CallCallbacks(BulletsMenuOptions.SimpleGunBullets);
    }

    public void OnBackSelected()
    {
        // The menu is hidden before listeners run, so a listener that reopens it or shows another
        // menu does so after the hide.
        ShowMenu(false);
        CallCallbacks(BulletsMenuOptions.BackButton);
    }

    public override void RegisterCallback(int option, MENU_SELECTION_CALLBACK callback)
    {
        // The option arrives as an int, and values not defined in BulletsMenuOptions are dropped
        // silently. An out-of-range int therefore registers nothing.
        if (System.Enum.IsDefined(typeof(BulletsMenuOptions), option))
        {
            AddToCallbackList((BulletsMenuOptions)option, callback);
        }
    }

    /// <summary>
    /// Reuses the existing list for the option, or creates and stores a new one, then appends the
    /// callback.
    /// </summary>
    void AddToCallbackList(BulletsMenuOptions option, MENU_SELECTION_CALLBACK callback)
    {
        List<MENU_SELECTION_CALLBACK> callbacklist;
        
        if (callbacks.ContainsKey(option))
        {
            callbacklist = callbacks[option];
        }
        else
        {
            callbacklist = new List<MENU_SELECTION_CALLBACK>();
            callbacks.Add(option, callbacklist);
        }

        callbacklist.Add(callback);
    }

    List<MENU_SELECTION_CALLBACK> GetCallbackList(BulletsMenuOptions option)
    {
        if (callbacks.ContainsKey(option))
        {
            return callbacks[option];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Shorthand that sets the ammo count rather than the coin cost.
    /// </summary>
    public void SetCount(BulletsMenuOptions option, int count)
    {
        SetCount(option, count, false);
    }

    public void SetCount(BulletsMenuOptions option, int count, bool isCoin)
    {
        // The option picks the counter pair and isCoin picks which of the two to set. BackButton,
        // or any other option without a case, changes nothing.
        switch (option)
        {
            case BulletsMenuOptions.Missiles:
                {
                    if (isCoin)
                    {
                        missileCoins.SetCount(count);
                    }
                    else
                    {
                        missiles.SetCount(count);
                    }
                }
                break;

            case BulletsMenuOptions.M134Bullets:
                {
                    if (isCoin)
                    {
                        m134BulletCoins.SetCount(count);
                    }
                    else
                    {
                        m134Bullets.SetCount(count);
                    }
                }
                break;

            case BulletsMenuOptions.SimpleGunBullets:
                {
                    if (isCoin)
                    {
                        simpleGunBulletCoins.SetCount(count);
                    }
                    else
                    {
                        simpleGunBullets.SetCount(count);
                    }
                }
                break;
        }
    }

    public int GetCount(BulletsMenuOptions option)
    {
        return GetCount(option, false);
    }

    /// <summary>
    /// Mirrors SetCount: for example, Missiles with isCoin true reads missileCoins. Options with no
    /// counter pair fall through to 0.
    /// </summary>
    public int GetCount(BulletsMenuOptions option, bool isCoin)
    {
        switch (option)
        {
            case BulletsMenuOptions.Missiles:
                {
                    if (isCoin)
                    {
                        return missileCoins.GetCount();
                    }
                    else
                    {
                        return missiles.GetCount();
                    }
                }

            case BulletsMenuOptions.M134Bullets:
                {
                    if (isCoin)
                    {
                        return m134BulletCoins.GetCount();
                    }
                    else
                    {
                        return m134Bullets.GetCount();
                    }
                }

            case BulletsMenuOptions.SimpleGunBullets:
                {
                    if (isCoin)
                    {
                        return simpleGunBulletCoins.GetCount();
                    }
                    else
                    {
                        return simpleGunBullets.GetCount();
                    }
                }
        }

        return 0;
    }
}
