namespace K2K_PrinoRo.Weaponry
{
    public enum AmmoWarnings
    {
        AmmoFull,
        Ammo50Percent,
        Ammo20Percent
    }
}
