/*
 * Adapts the engine's Line shape to the game's ICollisionShape interface by dispatching on the
 * other shape's runtime type.
 */
using FlatRedBall.Math.Geometry;

namespace K2K_PrinoRo.Collision
{
    public class CollisionShapeLine : Line, ICollisionShape
    {
        #region ICollisionShape Members

        /// <summary>
        /// Each branch casts the argument to the matching engine shape type so the matching
        /// Line.CollideAgainst overload runs; any other ICollisionShape implementation reports no
        /// collision.
        /// </summary>
        public bool CollideAgainst(ICollisionShape objCollisionShape)
        {
            if (objCollisionShape is CollisionShapeRectangle)
            {
                return CollideAgainst((AxisAlignedRectangle)objCollisionShape);
            }
            else if (objCollisionShape is CollisionShapeCircle)
            {
                return CollideAgainst((Circle)objCollisionShape);
            }
            else if (objCollisionShape is CollisionShapeLine)
            {
                return CollideAgainst((Line)objCollisionShape);
            }
            else if (objCollisionShape is CollisionShapePolygon)
            {
                return CollideAgainst((Polygon)objCollisionShape);
            }
            else
            {
                return false;
            }
        }

        #endregion
    }
}
