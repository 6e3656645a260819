namespace Killerdata.Domain.Entities
{
    /// <summary>
    /// One entry of a highscore list: who (player or team name) and how many points.
    /// </summary>
    public class Highscore
    {
        public string Name { get; set; }

        public int Score { get; set; }
    }
}
