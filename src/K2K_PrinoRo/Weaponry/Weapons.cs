namespace K2K_PrinoRo.Weaponry
{
    /// <summary>
    /// The weapon types. RROD (melee) is the default value.
    /// </summary>
    public enum Weapons
    {
        RROD,
        Magnum,
        Machinegun,
        Shotgun,
        RPG
    }
}
