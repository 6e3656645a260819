using K2K_PrinoRo.Weaponry;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Entities
{
    /// <summary>
    /// Something that damages actors (bullets, rockets, explosions, melee hits).
    /// </summary>
    public interface IDamager
    {
        IActor Owner { get; }
        float Damage { get; }
        Vector2 OwnerPositionWhenFired { get; }
        Weapons WeaponType { get; }

        bool AffectsActor(IActor actor);
        void HitActor(IActor actor);
    }
}
