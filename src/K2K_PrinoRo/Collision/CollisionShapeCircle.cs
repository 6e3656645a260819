/*
 * Gives the FlatRedBall circle one CollideAgainst entry point for any ICollisionShape. The
 * concrete type of the other shape picks which base-class overload runs: rectangle, circle, line
 * and polygon are each cast to their FlatRedBall base.
 */
using FlatRedBall.Math.Geometry;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Collision
{
    public class CollisionShapeCircle : Circle, ICollisionShape
    {
        #region ICollisionShape members

        /// <summary>
        /// Collide against any collision shape
        /// </summary>
        public bool CollideAgainst(ICollisionShape objCollisionShape)
        {
            if (objCollisionShape is CollisionShapeRectangle)
                return base.CollideAgainst((AxisAlignedRectangle)objCollisionShape);

            if (objCollisionShape is CollisionShapeCircle)
                return base.CollideAgainst((Circle)objCollisionShape);

            if (objCollisionShape is CollisionShapeLine)
                return base.CollideAgainst((Line)objCollisionShape);

            if (objCollisionShape is CollisionShapePolygon)
                return base.CollideAgainst((Polygon)objCollisionShape);

            // Any other shape type counts as no collision.
            return false;
        }

        #endregion

    }
}
