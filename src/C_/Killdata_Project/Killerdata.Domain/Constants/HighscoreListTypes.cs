namespace Killerdata.Domain.Constants
{
    /// <summary>
    /// The kinds of highscore lists: the one kept on this machine and the one kept by the Killerdata server.
    /// </summary>
    public enum HighscoreListTypes
    {
        /// <summary>Highscores reached on this machine (kept in the user settings).</summary>
        Local = 0,

        /// <summary>Highscores of all players, answered by the Killerdata server.</summary>
        Online = 1
    }
}
