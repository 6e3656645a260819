/*
 * Which side of the fight an actor belongs to.
 */
namespace K2K_PrinoRo.Entities
{
    public enum ActorTypes
    {
        Player,
        Monster
    }
}
