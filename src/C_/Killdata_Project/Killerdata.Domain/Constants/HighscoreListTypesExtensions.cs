namespace Killerdata.Domain.Constants
{
    public static class HighscoreListTypesExtensions
    {
        /// <summary>
        /// How much a place in this list counts: the higher, the more important (the informer reports the most important list first).
        /// </summary>
        public static int TableImportanceValue(this HighscoreListTypes highscoreListType)
        {
            switch (highscoreListType)
            {
                case HighscoreListTypes.Online:
                    return 2;
                case HighscoreListTypes.Local:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The word the game shows for this list (highscore informer, game over window).
        /// </summary>
        public static string ToTypeNameGame(this HighscoreListTypes highscoreListType)
        {
            switch (highscoreListType)
            {
                case HighscoreListTypes.Online:
                    return "online";
                case HighscoreListTypes.Local:
                    return "local";
                default:
                    return highscoreListType.ToString().ToLowerInvariant();
            }
        }
    }
}
