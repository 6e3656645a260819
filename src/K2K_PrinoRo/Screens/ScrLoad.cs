/*
 * Loading screen. On its first activity call it adds a centred white "Loading..." text. On the
 * next call it loads all game content and tells the game it is done, and loadingDone keeps that
 * from repeating on later calls.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Screens
{
    public class ScrLoad : Screen
    {
        bool loadingDone;
        Text text;

        #region CTOR
        public ScrLoad() : base("LoadScreenContent") { loadingDone = false; } 
        #endregion
#pragma warning disable 1591

        ///<summary>
        /// Activity method for this screen. This method is called when this screen is the currently active screen.
        ///</summary>
        public override void Activity(bool firstTimeCalled)
        {
            base.Activity(firstTimeCalled);
            if (firstTimeCalled)
            {
                text = TextManager.AddText("Loading...");
                text.SetColor(1, 1, 1);
                text.HorizontalAlignment = HorizontalAlignment.Center;
                text.VerticalAlignment = VerticalAlignment.Center;
            }
            else if (!loadingDone)
            {
                ContentCentre.LoadContent();
                ((Kill2KillGame)FlatRedBall.FlatRedBallServices.Game).LoadScreenFinished();
                loadingDone = true;
            }
        }

        public override void Destroy()
        {
            // The text is only created once Activity has run, so it may still be null here.
            if (text != null)
                TextManager.RemoveText(text);

            base.Destroy();
        }

    }
}
