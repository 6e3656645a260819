namespace K2K_PrinoRo.Entities
{
    /// <summary>
    /// A character that takes part in the fight (a player or a monster).
    /// </summary>
    public interface IActor
    {
        ActorTypes ActorType { get; }
        Entity Entity { get; }
        bool AvailableAsTarget { get; }

        void ReportKill(IActor actor);
    }
}
