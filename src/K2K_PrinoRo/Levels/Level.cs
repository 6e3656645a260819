using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Levels
{
    /// <summary>
    /// A level: its number and its layout on the Info.LevelWidth x Info.LevelHeight grid.<br/>
    /// The layout is given as text rows from top (grid y 0) to bottom, one character a cell.
    /// </summary>
    public abstract class Level
    {
        #region Cell characters

        /// <summary>A solid wall block.</summary>
        public const char WallCell = '#';

        /// <summary>Free space.</summary>
        public const char FreeCell = '.';

        /// <summary>Free space where ammo appears again and again.</summary>
        public const char AmmoCell = 'A';

        /// <summary>Free space covered by the scoreboard (the scoreboard sits in the middle of these cells).</summary>
        public const char ScoreboardCell = 'S';

        /// <summary>Elevators are '1' to '4': the cell where the players step out (the elevator stands on the cell below).</summary>
        public const char FirstElevatorCell = '1';

        /// <summary>Number of elevators in a level.</summary>
        public const int ElevatorCount = 4;

        #endregion

        #region Properties

        /// <summary>Number of the level (sent with the battle data).</summary>
        public abstract int LevelNr { get; }

        /// <summary>Layout rows, top to bottom, each Info.LevelWidth characters long.</summary>
        protected abstract string[] Layout { get; }

        #endregion

        #region Public Methods

        /// <summary>Character of the cell; outside the grid is a wall.</summary>
        public char GetCell(int gridX, int gridY)
        {
            if (gridX < 0 || gridY < 0 || gridX >= Info.LevelWidth || gridY >= Info.LevelHeight)
                return WallCell;

            return Layout[gridY][gridX];
        }

        /// <summary>Whether the cell is solid; outside the grid is solid.</summary>
        public bool IsSolid(int gridX, int gridY)
        {
            return GetCell(gridX, gridY) == WallCell;
        }

        /// <summary>Elevator index (0 to 3) of the cell, or -1 if there is no elevator.</summary>
        public int GetElevatorIndex(int gridX, int gridY)
        {
            int index = GetCell(gridX, gridY) - FirstElevatorCell;
            return (index >= 0 && index < ElevatorCount) ? index : -1;
        }

        #endregion
    }
}
