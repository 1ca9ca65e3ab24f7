// Pickup kinds: indexes into WaveSpawner.pickups; the weapons match extraWeapon.weaponPicked.
public enum EntityTag
{
    coin, TNTbig, TNTsmall, mine, bomb
}
