using UnityEngine;
using System;

//
// Various options provided within the Coin Converter Menu
//
public enum CoinConverterMenuOptions
{
    Coins,
    Hearts,
    Missiles,
    M134Bullets,
    SimpleGunBullets,
    OkButton,

    PurchaseCoinsButton
};
