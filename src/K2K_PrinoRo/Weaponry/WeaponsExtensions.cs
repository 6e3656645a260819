namespace K2K_PrinoRo.Weaponry
{
    public static class WeaponsExtensions
    {
        /// <summary>
        /// The name shown when a character switches to the weapon.
        /// </summary>
        public static string WeaponName(this Weapons weapon)
        {
            return weapon.ToString().ToLowerInvariant();
        }
    }
}
