using System.Collections.Generic;
using K2K_PrinoRo.Entities;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Controllers.MonsterControllers
{
    /// <summary>
    /// Empty controller: difficulty and drop interval are zero and every callback does nothing.
    /// </summary>
    public class NoMonsterController : IMonsterController
    {
        #region IDifficulty implementation

        public int DifficultyLevel { get { return 0; } }

        #endregion

        #region IBreadcrumbMaker implementation

        public float BreadcrumbDropInterval { get { return 0; } }
        /// <summary>
        /// Returns a new empty list on each read, so anything added to it is lost.
        /// </summary>
        public List<Breadcrumb> Breadcrumbs { get { return new List<Breadcrumb>(); } }

        #endregion

        #region IController implementation

        public void Update()
        {
        }

        public void MonsterGotKilled(Entity monster, IActor killer)
        {
        }

        public void AddBreadcrumb(Vector3 position)
        {
        }

        public void PlayerGotKilled(PlayerCharacter player)
        {
        }

        #endregion
    }
}
