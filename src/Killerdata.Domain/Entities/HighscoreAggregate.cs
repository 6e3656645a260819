using System.Collections.Generic;
using Killerdata.Domain.Constants;

namespace Killerdata.Domain.Entities
{
    /// <summary>
    /// The highscore lists of one game mode, at most one list of each type.
    /// </summary>
    public class HighscoreAggregate
    {
        public List<HighscoreList> HighscoreLists { get; set; }

        public HighscoreAggregate()
        {
            HighscoreLists = new List<HighscoreList>();
        }

        /// <summary>
        /// Replaces the list of the same type, or adds the list if there is none of its type.
        /// </summary>
        public void UpdateList(HighscoreList highscoreList)
        {
            int index = HighscoreLists.FindIndex(l => l.HighscoreListType == highscoreList.HighscoreListType);
            if (index >= 0)
            {
                HighscoreLists[index] = highscoreList;
            }
            else
            {
                HighscoreLists.Add(highscoreList);
            }
        }

        /// <summary>
        /// One highscore list, best first.
        /// </summary>
        public class HighscoreList
        {
            public HighscoreListTypes HighscoreListType { get; set; }

            public List<Highscore> Highscores { get; set; }
        }
    }
}
