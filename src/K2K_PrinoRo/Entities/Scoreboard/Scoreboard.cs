/*
 * A coloured background panel entity that can host optional content. The content object is updated
 * and destroyed along with the board. The panel is a single-pixel sprite stretched to the board's
 * size and tinted with a darkened copy of the given colour.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Math.Geometry;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Entities.Scoreboard
{
    public class Scoreboard : Entity
    {
        public IScoreboardContent ScoreboardContent { get; set; }

        public const int XSize = 5;
        public const int YSize = 4;

        Sprite background;

        public Scoreboard(ScrGame scrGame, float x, float y, Color color)
            : base(scrGame)
        {
            this.X = x;
            this.Y = y;
            // Z of -5 sets the board apart from entities at the positive Z values used elsewhere,
            // such as melee hits at 5.
            this.Z = -5;

            background = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            // Copies the board position once, and the sprite is not attached, so moving the board
            // later does not move the background.
            background.Position = Position;
            background.PixelSize = 0.5f;
            background.ScaleX = 80;
            background.ScaleY = 64;
            background.ColorOperation = ColorOperation.ColorTextureAlpha;
            // Each channel is scaled to 0..1 and darkened to 70%; for example, a red byte of 255
            // becomes 0.7.
            background.Red = (color.R / 255f) * 0.7f;
            background.Green = (color.G / 255f) * 0.7f;
            background.Blue = (color.B / 255f) * 0.7f;
        }

        public override void Destroy(bool forced)
        {
            // Content is optional; every use checks for null.
            if(ScoreboardContent != null) {
                ScoreboardContent.Destroy();
            }
            SpriteManager.RemoveSprite(background);
            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();
            if(ScoreboardContent != null) {
                ScoreboardContent.Update();
            }
        }
    }
}
