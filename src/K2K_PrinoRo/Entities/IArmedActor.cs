using K2K_PrinoRo.Weaponry;

namespace K2K_PrinoRo.Entities
{
    /// <summary>
    /// An actor that carries a weapon (through a WeaponManager).
    /// </summary>
    public interface IArmedActor : IActor
    {
        Directions Direction { get; }

        void SwitchedWeapon(Weapons weaponType);
        void AmmoWarning(AmmoWarnings warning);
    }
}
