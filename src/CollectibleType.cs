/*
 * Keys for the player's stored collectible counts, including coins, ammunition and fuel.
 */
using UnityEngine;

public enum CollectibleType
{
    Unknown,
    CoinBag,
    Heart,
    M134Bullet,
    Missile,
    SimpleGunBullet,
    Fuel
};
