namespace K2K_PrinoRo.Weaponry
{
    public static class WeaponsExtensions
    {
        /// <summary>
        /// The name shown when a character switches to the weapon.
        /// </summary>
        public static string WeaponName(this Weapons weapon)
        {
            switch (weapon)
            {
                case Weapons.RROD:
                    return "rrod";
                case Weapons.Magnum:
                    return "magnum";
                case Weapons.Machinegun:
                    return "machinegun";
                case Weapons.Shotgun:
                    return "shotgun";
                case Weapons.RPG:
                    return "rpg";
                default:
                    return weapon.ToString();
            }
        }
    }
}
