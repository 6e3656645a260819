// Stand-in for the FlatRedBall engine: PositionedObject (position, velocity, rotation and
// parent/child attachment with relative values), the base of sprites, texts, shapes, emitters and cameras.
using System.Collections.Generic;
using FlatRedBall.Math;
using Microsoft.Xna.Framework;

namespace FlatRedBall
{
    /// <summary>
    /// Movement and attachment here are planar only: a child's absolute position is its
    /// RelativePosition turned by the parent's RotationZ alone, whereas FlatRedBall turns it by the
    /// parent's full rotation matrix, which also holds X and Y rotation.
    /// </summary>
    public class PositionedObject
    {
        #region Fields

        public Vector3 Position;
        public Vector3 Velocity;
        public Vector3 Acceleration;

        public Vector3 RelativePosition;
        public Vector3 RelativeVelocity;

        private float rotationZ;
        private float relativeRotationZ;

        private readonly List<PositionedObject> children = new List<PositionedObject>();

        #endregion

        #region Properties

        public string Name { get; set; }

        public float X { get { return Position.X; } set { Position.X = value; } }
        public float Y { get { return Position.Y; } set { Position.Y = value; } }
        public float Z { get { return Position.Z; } set { Position.Z = value; } }

        public float XVelocity { get { return Velocity.X; } set { Velocity.X = value; } }
        public float YVelocity { get { return Velocity.Y; } set { Velocity.Y = value; } }
        public float ZVelocity { get { return Velocity.Z; } set { Velocity.Z = value; } }

        public float XAcceleration { get { return Acceleration.X; } set { Acceleration.X = value; } }
        public float YAcceleration { get { return Acceleration.Y; } set { Acceleration.Y = value; } }

        public float RelativeX { get { return RelativePosition.X; } set { RelativePosition.X = value; } }
        public float RelativeY { get { return RelativePosition.Y; } set { RelativePosition.Y = value; } }
        public float RelativeZ { get { return RelativePosition.Z; } set { RelativePosition.Z = value; } }

        public float RelativeYVelocity { get { return RelativeVelocity.Y; } set { RelativeVelocity.Y = value; } }

        /// <summary>Rotation about the Z axis in radians, kept in [0, 2 pi) like FlatRedBall.</summary>
        public float RotationZ
        {
            get { return rotationZ; }
            set { rotationZ = MathFunctions.NormalizeAngle(value); }
        }

        public float RotationZVelocity { get; set; }

        public float RelativeRotationZ
        {
            get { return relativeRotationZ; }
            set { relativeRotationZ = MathFunctions.NormalizeAngle(value); }
        }

        public PositionedObject Parent { get; private set; }

        public List<PositionedObject> Children { get { return children; } }

        #endregion

        #region Attachment

        /// <summary>
        /// Attaches this object to a parent. With changeRelative the relative values are computed so the
        /// object keeps its absolute position and rotation; otherwise the relative values already set are kept.
        /// </summary>
        public void AttachTo(PositionedObject newParent, bool changeRelative = false)
        {
            if (Parent != null)
            {
                Detach();
            }
            if (newParent == null || newParent == this)
            {
                return;
            }

            if (changeRelative)
            {
                newParent.ForceUpdateDependencies();
                Vector3 offset = Position - newParent.Position;
                RelativePosition = Rotate(offset, -newParent.RotationZ);
                RelativeRotationZ = RotationZ - newParent.RotationZ;
            }

            Parent = newParent;
            newParent.children.Add(this);
        }

        public void Detach()
        {
            if (Parent != null)
            {
                Parent.children.Remove(this);
                Parent = null;
            }
        }

        /// <summary>Recomputes the absolute position and rotation from the parent chain.</summary>
        public virtual void UpdateDependencies(double currentTime)
        {
            if (Parent == null)
            {
                return;
            }
            // currentTime is only passed up the chain and never checked, so every call recomputes
            // the whole parent chain again; FlatRedBall uses it to skip an object already updated
            // at that time.
            Parent.UpdateDependencies(currentTime);
            Position = Parent.Position + Rotate(RelativePosition, Parent.RotationZ);
            RotationZ = Parent.RotationZ + RelativeRotationZ;
        }

        public void ForceUpdateDependencies()
        {
            UpdateDependencies(TimeManager.CurrentTime);
        }

        #endregion

        #region Activity

        /// <summary>Applies velocity, acceleration, rotation velocity, and relative velocity for one frame.</summary>
        internal virtual void TimedActivity(float secondDifference)
        {
            float halfSquare = secondDifference * secondDifference / 2f;

            Position += Velocity * secondDifference + Acceleration * halfSquare;
            Velocity += Acceleration * secondDifference;
            if (RotationZVelocity != 0)
            {
                RotationZ += RotationZVelocity * secondDifference;
            }

            RelativePosition += RelativeVelocity * secondDifference;
        }

        internal static Vector3 Rotate(Vector3 vector, float angle)
        {
            if (angle == 0)
            {
                return vector;
            }
            float cos = (float)System.Math.Cos(angle);
            float sin = (float)System.Math.Sin(angle);
            return new Vector3(vector.X * cos - vector.Y * sin, vector.X * sin + vector.Y * cos, vector.Z);
        }

        #endregion
    }
}
