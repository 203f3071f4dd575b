/*
 * Declares the callback delegate types and the enums shared across the game: scene levels, menu
 * types and their options, on-screen UI elements and their events, guns, vehicles and body colors,
 * collision layers, game state, control and graphics settings, and score board items. Nothing here
 * holds state or logic. Each enum's numbers follow member order unless a value is set explicitly.
 */
using UnityEngine;

/// <summary>
/// The only delegate with a parameter, the number of coins; the others take nothing and return
/// nothing.
/// </summary>
public delegate void PURCHASE_COINS_SUCCEEDED_CALLBACK(int coins);
public delegate void PURCHASE_ITEM_CALLBACK();
public delegate void TRIGGER_ENTER_CALLBACK();
public delegate void UI_EVENT_CALLBACK();
public delegate void SCORE_EVENT_CALLBACK();
public delegate void MENU_SELECTION_CALLBACK();
public delegate void SCENE_SELECTION_CALLBACK();
public delegate void VEHICLE_SELECTION_CALLBACK();
public delegate void SHOWHIDE_CALLBACK();

public enum SpawnType
{
    Vehicle,
    Collectible
}

public enum Level
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 of a Level names no member.
    /// </summary>
    FirstScene=1,
    VehicleSelection = 2,
    SceneSelection = 3,
    MainScene=4
}

public enum SoomlaCoins
{
    CoinBag1,
    CoinBag2,
    CoinBag3,
    CoinBag4
}

public enum Platform
{
    Android,
    iOS,
    PC,
    WEB
}


//-- MENU SYSTEM ENUMS

public enum MenuType
{
    MainMenu,
    PauseMenu,
    OptionsMenu,
    CoinConverterMenu,
    PurchaseCoinsMenu,
    QuitGameWindowMenu,
    BulletsMenu
}

public enum MainMenuOptions
{
    Play,
    Options,
    InfoButton,
    TitleButton,
    QuitButton
}
public enum PauseMenuOptions
{
    Resume,
    Options,
    Store,
    EndGame
}

public enum OptionsMenuOptions
{
    SoundOn,
    SoundOff,
    MusicOn,
    MusicOff,
    VehicleControlTilt,
    VehicleControlTouch,
    GraphicsControlLow,
    GraphicsControlMedium,
    GraphicsControlHigh,
    /// <summary>
    /// Ok follows the nine setting choices and so has value 9.
    /// </summary>
    Ok
}

/// <summary>
/// Coins takes value 0, so each bag's value is one higher than in SoomlaCoins; a cast between the
/// two enums needs that offset of 1.
/// </summary>
public enum PurchaseCoinsMenuOptions
{
    Coins,
    CoinBag1,
    CoinBag2,
    CoinBag3,
    CoinBag4,
    OkButton
}
public enum QuitGameWindowOptions
{
    Yes,
    No
}


//---- UI MENU ENUMS


public enum UIElementEvent
{
    ButtonPressed,
    ButtonReleased,
    ButtonHold
}


public enum UIElement
{
    LeftArrowButton,
    RightArrowButton,
    FireButton,
    M134BulletsButton,
    SimpleGunBulletsButton,
    MissilesButton,
    Heart,
    Coins,
    Score,
    Pause,
    AndroidBackButton
}


public enum GunType
{
    M134,
    SimpleGun,
    MissileLauncher
}

public enum VehicleSelectionButtonEvents
{
    VehicleSelectLeftButtonPressed,
    VehicleSelectRightButtonPressed
}

public enum VehicleName
{
    Camero,
    Shelby,
    Lamborgini,
    Porche,
    VolksWagen
};

public enum VehicleBodyColor
{
    Black,
    Red,
    Green,
    Blue,
    Yellow,
    Pink,
    Grey,
    White,
    Orange,
    Brown,
    /// <summary>
    /// None is last, at value 10, so an unset VehicleBodyColor defaults to Black rather than None.
    /// </summary>
    None
};

public enum CollisionLayers
{
    None = 0,
    FenceLeft = 1,
    FenceRight = 2,
    Road = 3,
    Vehicle = 4
}

public enum SceneItems
{
    Lawn,
    City,
    Dessert
}

public enum GameState
{
    /// <summary>
    /// GamePaused has value 0, so it is what an unset GameState holds.
    /// </summary>
    GamePaused,
    GameStarted,
    GameOver
}


//---- Vehicle Control Options Enums
public enum VehicleControlOptions
{
    Tilt,
    Touch
}

public enum VehicleControlMethod
{
    Keyboard,
    Accelerometer,
    OnScreenControl
}

//---- Graphics Control Options Enums
public enum GraphicsControlOptions
{
    Low,
    Medium,
    High
}


//---- Score Board Item Enums

public enum ScoreItemType
{
    Missile,
    M134Bullet,
    SimpleGunBullet,
    CoinBag,
    Heart,
    Fuel,
    CurrentScore,
    HighScore,
    ContinueHearts,
    EndGame
}

public enum ScoreItemEvent
{
    /// <summary>
    /// Hold and Released swap places compared with UIElementEvent, so same-named members differ in
    /// value: ButtonReleased is 2 here and 1 there.
    /// </summary>
    ButtonPressed,
    ButtonHold,
    ButtonReleased
}
