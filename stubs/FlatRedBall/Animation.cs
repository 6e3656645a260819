// Stand-in for the FlatRedBall engine: FlatRedBall.Graphics.Animation - animation chains (lists of frames,
// each a texture shown for FrameLength seconds), loaded from .achx files by FlatRedBallServices.Load.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace FlatRedBall.Graphics.Animation
{
    public class AnimationFrame
    {
        public AnimationFrame(Texture2D texture, float frameLength)
        {
            Texture = texture;
            FrameLength = frameLength;
        }

        public Texture2D Texture { get; set; }

        /// <summary>Seconds this frame is shown.</summary>
        public float FrameLength { get; set; }
    }

    public class AnimationChain : List<AnimationFrame>
    {
        /// <summary>Seconds of one pass through all frames.</summary>
        internal double TotalLength
        {
            get { return this.Sum(f => (double)f.FrameLength); }
        }
    }

    public class AnimationChainList : List<AnimationChain>
    {
    }
}
