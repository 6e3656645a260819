/*
 * Value type that pairs a recorded position with the time it was created, both held as public
 * mutable fields.
 */
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Controllers.MonsterControllers
{
    public struct Breadcrumb
    {
        public Vector3 position;
        public float timeCreated;
        #region CTOR
        public Breadcrumb(Vector3 position, float timeCreated)
        {
            this.position = position;
            this.timeCreated = timeCreated;
        } 
        #endregion
    }
}
