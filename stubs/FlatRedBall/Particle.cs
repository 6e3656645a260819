// Stand-in for the FlatRedBall engine: FlatRedBall.Graphics.Particle - emitters loaded from .emix files.
// They move and attach like any PositionedObject; emitting shows nothing (no particle renderer).
using System.Collections.Generic;

namespace FlatRedBall.Graphics.Particle
{
    public class Emitter : PositionedObject
    {
        /// <summary>A new emitter with the same name and settings, not attached to anything.</summary>
        public Emitter Clone()
        {
            Emitter clone = new Emitter();
            clone.Name = Name;
            clone.Position = Position;
            clone.RotationZ = RotationZ;
            clone.RelativePosition = RelativePosition;
            clone.RelativeRotationZ = RelativeRotationZ;
            return clone;
        }

        /// <summary>Emits a burst of particles; this stand-in draws no particles.</summary>
        public void Emit()
        {
        }
    }

    public class EmitterList : List<Emitter>
    {
        public Emitter FindByName(string name)
        {
            return Find(e => e.Name == name);
        }
    }
}
