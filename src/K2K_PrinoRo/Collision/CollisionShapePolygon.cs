using FlatRedBall.Math.Geometry;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Collision
{
    public class CollisionShapePolygon : Polygon, ICollisionShape
    {
        #region ICollisionShape implementation

        /// <summary>
        /// Dispatches on the concrete shape type to the matching FlatRedBall overload. A shape type
        /// with no branch here never collides.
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
            // Null and any unlisted ICollisionShape type land here.
            return false;
        }

        #endregion
    }
}
