/*
 * Adds shape-to-shape dispatch to a FlatRedBall axis-aligned rectangle so it can be tested against
 * any ICollisionShape. The argument's runtime type selects which base CollideAgainst overload
 * runs, after a cast to the matching FlatRedBall shape type.
 */
using FlatRedBall.Math.Geometry;

namespace K2K_PrinoRo.Collision
{
    public class CollisionShapeRectangle : AxisAlignedRectangle, ICollisionShape
    {
        public bool CollideAgainst(ICollisionShape objCollisionShape)
        {
            if (objCollisionShape is CollisionShapeRectangle)
            {
                return base.CollideAgainst((AxisAlignedRectangle)objCollisionShape);
            }
            if (objCollisionShape is CollisionShapeCircle)
            {
                return base.CollideAgainst((Circle)objCollisionShape);
            }
            if (objCollisionShape is CollisionShapeLine)
            {
                return base.CollideAgainst((Line)objCollisionShape);
            }
            if (objCollisionShape is CollisionShapePolygon)
            {
                return base.CollideAgainst((Polygon)objCollisionShape);
            }
            // Any shape type not matched above, including null, is treated as no collision.
            return false;
        }
    }
}
