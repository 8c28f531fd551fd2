/*
 * Durability of one weapon item type, with a maximum that defaults to 100.
 */
using System;

[Serializable]
public class Weapon
{
    public ItemType type;
    public float Durability;
    public float DurabilityMax = 100;
}
