using System;
using System.Collections.Generic;
using FlatRedBall;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Scoreboard;
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Levels
{
    /// <summary>
    /// Builds a level into the game: walls, elevators, ammo spots, scoreboard and background.<br/>
    /// The grid has Info.LevelWidth x Info.LevelHeight cells of Info.WallSize, centred on the origin;
    /// grid x grows to the right, grid y grows downward.
    /// </summary>
    public class LevelBuilder
    {
        #region Constants

        private const float BackgroundZ = -10;
        private readonly Color ScoreboardColor = new Color(60, 60, 70);

        #endregion

        #region Fields

        private ScrGame scrGame;
        private Sprite background;
        private Elevator[] elevators;

        #endregion

        #region Properties

        public Level Level { get; private set; }

        #endregion

        #region Initialization

        public LevelBuilder(ScrGame scrGame, Level level)
        {
            this.scrGame = scrGame;
            this.Level = level;

            elevators = new Elevator[Level.ElevatorCount];
        }

        #endregion

        #region Public Methods

        /// <summary>Creates the level's entities and the background.</summary>
        public void BuildLevel()
        {
            Vector2 scoreboardCellsSum = Vector2.Zero;
            int scoreboardCells = 0;

            for (int gridY = 0; gridY < Info.LevelHeight; gridY++)
            {
                for (int gridX = 0; gridX < Info.LevelWidth; gridX++)
                {
                    char cell = Level.GetCell(gridX, gridY);
                    Vector2 position = FromGridToActual(new Vector2(gridX, gridY));

                    if (cell == Level.WallCell)
                    {
                        new Wall(scrGame, gridX, gridY);
                    }
                    else if (cell == Level.AmmoCell)
                    {
                        new PickupAmmo(scrGame, position.X, position.Y, true);
                    }
                    else if (cell == Level.ScoreboardCell)
                    {
                        scoreboardCellsSum += position;
                        scoreboardCells++;
                    }
                    else
                    {
                        int index = Level.GetElevatorIndex(gridX, gridY);
                        if (index >= 0)
                        {
                            // the elevator (two blocks high) stands on the floor behind the cell where the players step out
                            elevators[index] = new Elevator(scrGame, position.X, position.Y + Info.WallSize / 2f, position, PlayerCharacter.Colors[index]);
                        }
                    }
                }
            }

            Vector2 center = scoreboardCellsSum / scoreboardCells;
            Scoreboard scoreboard = new Scoreboard(scrGame, center.X, center.Y, ScoreboardColor);
            scoreboard.ScoreboardContent = scrGame.GameMode.GetScoreboardContent(scoreboard);

            background = SpriteManager.AddSprite(ContentCentre.texBackground);
            background.PixelSize = 0.5f;
            background.ScaleX = Info.LevelWidth * Info.WallSize / 2f;
            background.ScaleY = Info.LevelHeight * Info.WallSize / 2f;
            background.Position = new Vector3(0, 0, BackgroundZ);
        }

        /// <summary>
        /// Removes the background. The walls, elevators, pickups and the scoreboard are entities
        /// of the game screen and are destroyed with its entities.
        /// </summary>
        public void Destroy()
        {
            SpriteManager.RemoveSprite(background);
        }

        /// <summary>Whether the grid cell is solid; outside the grid is solid.</summary>
        public bool IsSolidAtLocation(int gridX, int gridY)
        {
            return Level.IsSolid(gridX, gridY);
        }

        /// <summary>Whether the cell at an actual (world) position is solid.</summary>
        public bool IsSolidAtLocation(Vector2 position)
        {
            Vector2 grid = FromActualToGrid(new Vector3(position, 0));
            return IsSolidAtLocation((int)grid.X, (int)grid.Y);
        }

        /// <summary>
        /// A random free cell's centre (actual position) for a weapon crate.
        /// </summary>
        /// <param name="onGround">true: only cells standing on a solid cell.</param>
        public Vector2 GetRandomFreeSpot(bool onGround)
        {
            List<Vector2> spots = new List<Vector2>();

            for (int gridY = 0; gridY < Info.LevelHeight; gridY++)
                for (int gridX = 0; gridX < Info.LevelWidth; gridX++)
                    if (Level.GetCell(gridX, gridY) == Level.FreeCell && (!onGround || Level.IsSolid(gridX, gridY + 1)))
                        spots.Add(new Vector2(gridX, gridY));

            return FromGridToActual(spots[FlatRedBallServices.Random.Next(spots.Count)]);
        }

        /// <summary>The elevator with the index (0 to 3).</summary>
        public Elevator GetElevatorToSpawn(int index)
        {
            return elevators[index];
        }

        /// <summary>A random elevator.</summary>
        public Elevator GetElevatorToSpawn()
        {
            return elevators[FlatRedBallServices.Random.Next(elevators.Length)];
        }

        /// <summary>Grid cell (x to the right, y downward) of an actual position.</summary>
        public static Vector2 FromActualToGrid(Vector3 position)
        {
            float left = -Info.LevelWidth * Info.WallSize / 2f;
            float top = Info.LevelHeight * Info.WallSize / 2f;

            return new Vector2(
                (float)Math.Floor((position.X - left) / Info.WallSize),
                (float)Math.Floor((top - position.Y) / Info.WallSize));
        }

        /// <summary>Actual position of a grid cell's centre.</summary>
        public static Vector2 FromGridToActual(Vector2 grid)
        {
            return new Vector2(
                (grid.X - (Info.LevelWidth - 1) / 2f) * Info.WallSize,
                ((Info.LevelHeight - 1) / 2f - grid.Y) * Info.WallSize);
        }

        #endregion
    }
}
