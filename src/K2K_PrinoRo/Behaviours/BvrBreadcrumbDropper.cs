/*
 * Drops a trail of breadcrumbs for a monster controller to follow. While the player is alive, time
 * builds up each frame; once it passes the controller's drop interval, the player's position is
 * snapped to its grid cell and handed to the controller, unless that cell is solid.
 */
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Monsters;
using K2K_PrinoRo.Levels;

namespace K2K_PrinoRo.Behaviours
{
    public class BvrBreadcrumbDropper : IBehaviour
    {
        #region Fields

        private PlayerCharacter playerCharacter;
        private K2K_PrinoRo.Controllers.MonsterControllers.IMonsterController monsterController;

        /// <summary>
        /// Seconds since the last successful drop; it is reset only by a drop or while the player
        /// is dead.
        /// </summary>
        private float timeSinceLastBreadcrumb;

        #endregion //Fields

        #region Initialization

        public BvrBreadcrumbDropper(PlayerCharacter playerCharacter, K2K_PrinoRo.Controllers.MonsterControllers.IMonsterController monsterController)
        {
            this.playerCharacter = playerCharacter;
            this.monsterController = monsterController;
            
            this.timeSinceLastBreadcrumb = 0;
        }

        #endregion //Initialization

        #region Public Methods

        public void Update()
        {
            if (playerCharacter.Alive)
            {
                timeSinceLastBreadcrumb += FlatRedBall.TimeManager.SecondDifference;
                if (timeSinceLastBreadcrumb > monsterController.BreadcrumbDropInterval)
                {
                    // Converting to grid coordinates and back puts each crumb on a cell position
                    // rather than on the player's exact spot.
                    Microsoft.Xna.Framework.Vector2 posInGrid = LevelBuilder.FromGridToActual(LevelBuilder.FromActualToGrid(playerCharacter.Position));

                    // Only, drop it when the position isn't blocked
                    if (!playerCharacter.ScrGame.LevelBuilder.IsSolidAtLocation(posInGrid))
                    {
                        monsterController.AddBreadcrumb(new Microsoft.Xna.Framework.Vector3(posInGrid, 0));

                        // The timer is reset only after a drop, so a solid cell leaves it over the
                        // interval and a drop is retried every frame until the player stands in a
                        // free cell.
                        timeSinceLastBreadcrumb = 0;
                    }
                }
            }
            else
            {
                this.timeSinceLastBreadcrumb = 0;
            }
        }

        public void Reset()
        {
        }

        public void Destroy()
        {
        }

        #endregion //Public Methods
    }
}
