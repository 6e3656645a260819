namespace Killerdata.Domain.Entities
{
    /// <summary>
    /// One kill of a battle. Players are given by their player number, a monster by -1;
    /// positions in world units, times in milliseconds.
    /// </summary>
    public class Kill
    {
        public int Killer { get; set; }

        public int Killed { get; set; }

        public string KillerWeapon { get; set; }

        public string KilledWeapon { get; set; }

        public int KillerX { get; set; }

        public int KillerY { get; set; }

        public int KilledX { get; set; }

        public int KilledY { get; set; }

        public int KilledTimeLived { get; set; }

        public int TimeSinceBattleStart { get; set; }
    }
}
