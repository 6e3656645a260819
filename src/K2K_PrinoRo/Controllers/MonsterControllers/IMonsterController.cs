using System.Collections.Generic;
using K2K_PrinoRo.Entities;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Controllers.MonsterControllers
{
    /// <summary>
    /// Brings the monsters of a game mode into the game and keeps the breadcrumbs they follow.
    /// </summary>
    public interface IMonsterController
    {
        /// <summary>Seconds between two breadcrumbs dropped by a player character.</summary>
        float BreadcrumbDropInterval { get; }

        /// <summary>The breadcrumbs the monsters may follow, newest first.</summary>
        List<Breadcrumb> Breadcrumbs { get; }

        void Update();

        void MonsterGotKilled(Entity monster, IActor killer);

        void AddBreadcrumb(Vector3 position);

        void PlayerGotKilled(PlayerCharacter player);
    }
}
