/*
 * Builds the end-of-game overlay: a translucent box, a "GAME OVER" heading, a restart hint, and
 * whatever the mode-specific end content adds. The constructor creates every graphic and passes
 * ZBase to that content. Destroy removes the three graphics, lets the content tear itself down,
 * then runs the base entity teardown.
 */
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Others;
using FlatRedBall;
using FlatRedBall.Graphics;
using Killerdata.Domain.Entities;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Entities.Scoreboard;

namespace K2K_PrinoRo.Displays
{
    public class EndGame : Entity
    {
        private const float ZBase = 15;

        private IGameEndContent gameEndContent;

        private FlatRedBall.Sprite background;
        private FlatRedBall.Graphics.Text labelGameOver;
        private FlatRedBall.Graphics.Text labelRestart;

        public EndGame(ScrGame scrGame, IGameEndContent gameEndContent)
            : base(scrGame)
        {
            this.gameEndContent = gameEndContent;

            #region Background
            //Background box
            background = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            background.Alpha = 0.9f;
            background.PixelSize = 0.5f;
            // In FlatRedBall, sprite scales are half-extents. The box therefore reaches 656 units
            // to either side of centre and 130 units above and below it.
            background.ScaleX = 656;
            background.ScaleY = 65 * 2;
            background.Z = EndGame.ZBase;
            #endregion

            this.labelGameOver = TextManager.AddText("GAME OVER", ContentCentre.fntEndGame);
            // The labels sit at ZBase + 1, one unit nearer the camera than the box, so they draw
            // over it. The heading is at y 90 and the hint at y -90, leaving the space between
            // them for the content.
            this.labelGameOver.Position = new Vector3(0, 90, EndGame.ZBase+1);
            this.labelGameOver.Red = this.labelGameOver.Green = this.labelGameOver.Blue = 1;
            this.labelGameOver.HorizontalAlignment = HorizontalAlignment.Center;

            this.labelRestart = TextManager.AddText("press [R] to restart", ContentCentre.fntScoreboard0);
            this.labelRestart.Position = new Vector3(0, -90, EndGame.ZBase+1);
            this.labelRestart.Red = this.labelRestart.Green = this.labelRestart.Blue = 1;
            this.labelRestart.HorizontalAlignment = HorizontalAlignment.Center;

            this.gameEndContent.AddContent(EndGame.ZBase);
        }

        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(this.background);
            TextManager.RemoveText(this.labelGameOver);
            TextManager.RemoveText(this.labelRestart);

            this.gameEndContent.Destroy();

            base.Destroy(forced);
        }
    }
}
