/*
 * Item indices for the bullets purchase menu, cast to int when handlers are registered.
 */
using UnityEngine;

public enum BulletsMenuOptions
{
    Missiles,
    M134Bullets,
    SimpleGunBullets,
    BackButton
}
