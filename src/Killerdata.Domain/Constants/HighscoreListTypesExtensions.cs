namespace Killerdata.Domain.Constants
{
    public static class HighscoreListTypesExtensions
    {
        /// <summary>
        /// The higher, the more important the list (the online list comes first).
        /// </summary>
        public static int TableImportanceValue(this HighscoreListTypes highscoreListType)
        {
            return highscoreListType == HighscoreListTypes.Online ? 2 : 1;
        }

        /// <summary>
        /// The word the game shows for this list ("local", "online").
        /// </summary>
        public static string ToTypeNameGame(this HighscoreListTypes highscoreListType)
        {
            return highscoreListType.ToString().ToLowerInvariant();
        }
    }
}
