/*
 * Scrolls the credits by moving the camera down at 300 units per second past two logos placed
 * below the starting view. It hands control back to the game once the camera passes Y -2200 or a
 * key or button is pressed.
 */
using FlatRedBall.Graphics;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Gui;

namespace K2K_PrinoRo.Screens
{
    public class ScrCredits : Screen
    {
        FlatRedBall.Sprite logoFRB;
        FlatRedBall.Sprite logoObraNia;

        bool done = false;

        public ScrCredits()
            : base("CreditsScreenContent")
        {
            logoFRB = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texLogoFlatRedBall);
            logoFRB.PixelSize = 0.5f;
            logoFRB.Y = -900;

            logoObraNia = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texLogoObraNia);
            logoObraNia.PixelSize = 0.5f;
            logoObraNia.Y = -1600;
        
            done = false;
        }

        public override void Destroy()
        {
            FlatRedBall.SpriteManager.RemoveSprite(logoFRB);
            FlatRedBall.SpriteManager.RemoveSprite(logoObraNia);

            base.Destroy();
        }

        public override void Activity(bool firstTimeCalled)
        {
            base.Activity(firstTimeCalled);

            // Multiplying by the frame's elapsed seconds keeps the scroll speed independent of
            // frame rate.
            FlatRedBall.SpriteManager.Camera.Y += FlatRedBall.TimeManager.SecondDifference * -300;

            // && binds tighter than ||, so done only guards the scroll limit, while a key or
            // button press still ends the screen each time it happens. The camera returns to Y 0
            // and then scrolls again, so done is what keeps the limit from firing twice.
            if (Helper.AnyKeyOrButtonPressed() || FlatRedBall.SpriteManager.Camera.Y < -2200 && !done)
            {
                FlatRedBall.SpriteManager.Camera.Y = 0;
                FlatRedBall.SpriteManager.Camera.YVelocity = 0;
                (FlatRedBall.FlatRedBallServices.Game as Kill2KillGame).CreditsScreenFinished();

                done = true;
            }
        }
    }
}
