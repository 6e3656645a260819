/*
 * The two kinds of damager: projectiles and explosions.
 */
namespace K2K_PrinoRo.Entities
{
    public enum DamagerTypes
    {
        Projectile,
        Explosion
    }
}
