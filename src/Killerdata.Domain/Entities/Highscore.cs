namespace Killerdata.Domain.Entities
{
    public class Highscore
    {
        public string Name { get; set; }

        public int Score { get; set; }
    }
}
