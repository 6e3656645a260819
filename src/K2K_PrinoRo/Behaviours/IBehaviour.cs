namespace K2K_PrinoRo.Behaviours
{
    /// <summary>
    /// A behaviour attached to an entity, updated and destroyed with it.
    /// </summary>
    public interface IBehaviour
    {
        void Update();
        void Destroy();
    }
}
