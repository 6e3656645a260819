using FlatRedBall.Math.Geometry;

namespace K2K_PrinoRo.Collision
{
    public class CollisionShapeLine : Line, ICollisionShape
    {
        #region ICollisionShape Members

        public bool CollideAgainst(ICollisionShape objCollisionShape)
        {
            if (objCollisionShape is CollisionShapeRectangle)
            {
                CollisionShapeRectangle shapeRectangle = (CollisionShapeRectangle)objCollisionShape;

                return CollideAgainst((AxisAlignedRectangle)shapeRectangle);
            }
            else if (objCollisionShape is CollisionShapeCircle)
            {
                CollisionShapeCircle shapeCircle = (CollisionShapeCircle)objCollisionShape;

                return CollideAgainst((Circle)shapeCircle);
            }
            else if (objCollisionShape is CollisionShapeLine)
            {
                CollisionShapeLine shapeLine = (CollisionShapeLine)objCollisionShape;

                return CollideAgainst((Line)shapeLine);
            }
            else if (objCollisionShape is CollisionShapePolygon)
            {
                CollisionShapePolygon shapePolygon = (CollisionShapePolygon)objCollisionShape;

                return CollideAgainst((Polygon)shapePolygon);
            }
            else
            {
                return false;
            }
        }

        #endregion
    }
}
