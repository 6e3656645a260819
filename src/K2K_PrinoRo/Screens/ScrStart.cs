using FlatRedBall;
using K2K_PrinoRo.Gui;
using K2K_PrinoRo.Gui.GuiInput;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Screens
{
    /// <summary>Start screen: the sign and the story texts, any key or button goes on to the credits.</summary>
    public class ScrStart : Screen
    {
        #region Fields

        Sprite background;
        Sprite sign;
        Sprite[] texts;
        Sprite pressKey;

        // A key held when the screen starts (or when the message closes) must be let go first
        bool waitingForRelease;
        // Any key was pressed: go on once it is let go, so the same key does not skip the credits too
        bool keyPressed;

        #endregion

        #region CTOR
        public ScrStart() : base("StartScreenContent") { }
        #endregion

        public override void Initialize(bool addToManagers)
        {
            base.Initialize(addToManagers);

            SpriteManager.Camera.X = 0;
            SpriteManager.Camera.Y = 0;

            background = SpriteManager.AddSprite(ContentCentre.texStartBack);
            background.PixelSize = 0.5f;

            sign = SpriteManager.AddSprite(ContentCentre.aniSignFlicker);
            sign.PixelSize = 0.5f;
            sign.Animate = true;
            sign.Y = 170;
            sign.Z = 0.1f;

            texts = new Sprite[3];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = SpriteManager.AddSprite(ContentCentre.texStartTexts[i]);
                texts[i].PixelSize = 0.5f;
                texts[i].Y = -20 - 70 * i;
                texts[i].Z = 0.1f;
            }

            pressKey = SpriteManager.AddSprite(ContentCentre.aniPressKeyFlicker);
            pressKey.PixelSize = 0.5f;
            pressKey.Animate = true;
            pressKey.Y = -290;
            pressKey.Z = 0.1f;

            waitingForRelease = true;
            keyPressed = false;

            Kill2KillGame game = (Kill2KillGame)FlatRedBallServices.Game;
            if (game.errorOnLoadingSettings)
            {
                // The defaults are in use: tell the user first, OK closes the message
                game.GuiManager.AddInputSources(GuiInputSourceFactory.CreateAllPossibleInputSources());
                game.GuiManager.AddWindow(new MessageMenu(game.GuiManager, Info.CurrentCulture.ErrorLoadingSettings));
            }
        }

        public override void Activity(bool firstTimeCalled)
        {
            base.Activity(firstTimeCalled);

            Kill2KillGame game = (Kill2KillGame)FlatRedBallServices.Game;
            if (game.GuiManager.HasWindows)
            {
                waitingForRelease = true;
                return;
            }

            bool pressed = Helper.AnyKeyOrButtonPressed();
            if (waitingForRelease)
            {
                waitingForRelease = pressed;
            }
            else if (pressed)
            {
                keyPressed = true;
            }
            else if (keyPressed)
            {
                game.StartScreenFinished();
            }
        }

        public override void Destroy()
        {
            SpriteManager.RemoveSprite(background);
            SpriteManager.RemoveSprite(sign);
            for (int i = 0; i < texts.Length; i++)
            {
                SpriteManager.RemoveSprite(texts[i]);
            }
            SpriteManager.RemoveSprite(pressKey);

            ((Kill2KillGame)FlatRedBallServices.Game).GuiManager.RemoveAllInputSources();

            base.Destroy();
        }
    }
}
