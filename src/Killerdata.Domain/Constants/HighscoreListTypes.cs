namespace Killerdata.Domain.Constants
{
    /// <summary>
    /// Local: kept in the user settings. Online: answered by the Killerdata server.
    /// </summary>
    public enum HighscoreListTypes
    {
        Local = 0,
        Online = 1
    }
}
