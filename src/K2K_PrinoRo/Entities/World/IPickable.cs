namespace K2K_PrinoRo.Entities.World
{
    /// <summary>
    /// Something an actor can pick up.
    /// </summary>
    public interface IPickable
    {
    }
}
