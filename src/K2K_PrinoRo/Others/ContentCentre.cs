/*
 * Loads the fonts, textures, animations and particle list the game uses into public static fields
 * through FlatRedBall's content services. The static constructor makes all later relative paths
 * start under the Content folder. LoadContent first loads the audio banks and then loads
 * everything else into the named content manager. The three Load helpers add the Graphics or Fonts
 * folder prefix. The fields stay null until LoadContent has run, so it has to be called before any
 * screen or entity reads them.
 */
#region Using Statements

#endregion //Using Statements


using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Graphics.Particle;
using FlatRedBall.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace K2K_PrinoRo.Others
{
    public static class ContentCentre
    {
        #region Fields

        /// <summary>
        /// Appended once to FileManager's relative directory, so every path below resolves inside
        /// it.
        /// </summary>
        private const string ContentDirectory = "Content" + "\\";
        private const string GraphicsDirectory = "Graphics" + "\\";
        /// <summary>
        /// Prefix for bitmap fonts; each font needs both a texture and a .fnt descriptor with the
        /// same base name.
        /// </summary>
        private const string FontsDirectory = "Fonts" + "\\";

        // Fonts
        public static BitmapFont fntScoreboard0;
        public static BitmapFont fntScoreboard1;
        public static BitmapFont fntClock;
        public static BitmapFont fntEndGame;
        public static BitmapFont fntMenuItem;
        public static BitmapFont fntMenuItemDescription;
        public static BitmapFont fntMenuDescription;
        public static BitmapFont fntMenuMessage;
        public static BitmapFont fntInfoText;
        public static BitmapFont fntHighscoreInformer;
        public static BitmapFont fntHighscoreInformerSmall;

        // Particles
        public static EmitterList parGameParticles;

		// Single pixel textures
        public static Texture2D texSinglePixel;
        
  		// Textures
        // Player
        public static Texture2D texCharHairIdle;
        public static Texture2D texCharHeadIdle;
        public static Texture2D texCharTorsoIdle;
        public static Texture2D texCharLegsIdle;
        public static Texture2D texCharShield;

        public static Texture2D texWeaponRROD;
        public static Texture2D texWeaponPistol;
        public static Texture2D texWeaponMagnum;
        public static Texture2D texWeaponMachinegun;
        public static Texture2D texWeaponRPG;
        
        // Environment
        public static Texture2D texWeaponCrate;

        public static Texture2D texBackground;
        public static Texture2D texElevatorClosed;

        // Gui
        public static Texture2D texMenuBorder;
        public static Texture2D texMenuBorderCorner;
        public static Texture2D texMenuLogo;
        public static Texture2D texMenuKeyShiftLeft;
        public static Texture2D texMenuKeyShiftRight;
        public static Texture2D texMenuKeyControllerStart;
        public static Texture2D texScoreboardPlayerInfoBar;

        /// <summary>
        /// Filled with six textures loaded as bodypart0 to bodypart5.
        /// </summary>
        public static Texture2D[] texBodyparts;

        public static Texture2D texFloatingMonster;

        public static Texture2D texStartBack;
        public static Texture2D texStartSign;
        public static Texture2D[] texStartTexts;
        public static Texture2D texStartPressKey;

        public static Texture2D texLogoFlatRedBall;
        public static Texture2D texLogoObraNia;

        // Animations
        public static AnimationChain aniCharLegsRun;
        public static AnimationChain aniShotgunReload;
        public static AnimationChain aniElevatorOpenAndClose;

        public static AnimationChain aniSignFlicker;
        public static AnimationChain aniPressKeyFlicker;

        /// <summary>
        /// Created again on every LoadContent call, using the game's service provider.
        /// </summary>
        public static BrushFactory BrushFactory
        {
            get;
            private set;
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Runs once, on first use of the class, so the directory is extended only once however
        /// often content is reloaded.
        /// </summary>
        static ContentCentre()
        {
            FileManager.RelativeDirectory += ContentDirectory;
        }

        /// <summary>
        /// Audio loads first and goes through AudioManager rather than the FlatRedBall content
        /// manager; the graphics then go into the content manager named GameContent.
        /// </summary>
        public static void LoadContent()
        {
            // Load all sound fx
            AudioManager.Instance.LoadContent();

            LoadContent("GameContent");
        }

        /// <summary>
        /// Loads into the given content manager, which FlatRedBall uses to group assets. Every
        /// field is reassigned, so a second call replaces the earlier references.
        /// </summary>
        public static void LoadContent(string contentManager)
        {
            BrushFactory = new BrushFactory(FlatRedBallServices.Game.Services);

            // Scoreboard fonts
            fntScoreboard0 = LoadFont("Scoreboard0", contentManager);
            fntScoreboard1 = LoadFont("Scoreboard1", contentManager);
            fntClock = LoadFont("Clock", contentManager);
            fntEndGame = LoadFont("EndGame", contentManager);

            // Menu fonts
            fntMenuItem = LoadFont("MenuItem", contentManager);
            fntMenuItemDescription = LoadFont("MenuItemDescription", contentManager);
            fntMenuDescription = LoadFont("MenuDescription", contentManager);
            fntMenuMessage = LoadFont("Scoreboard0", contentManager);

            // Misc fonts
            fntInfoText = LoadFont("InfoText", contentManager);
            fntHighscoreInformer = LoadFont("HighscoreInformer", contentManager);
            fntHighscoreInformerSmall = LoadFont("HighscoreInformerSmall", contentManager);

            // Particles
            parGameParticles = FlatRedBallServices.Load<EmitterList>(GraphicsDirectory + @"/Particles/Particles", contentManager);

            // Single pixel textures
            texSinglePixel = new Texture2D(FlatRedBallServices.GraphicsDevice, 1, 1);
            // Built in code rather than loaded: a 1×1 texture set to one black pixel.
            texSinglePixel.SetData(new Color[] { Color.Black });

            // Game textures
            // Player
            texCharHairIdle = LoadTexture("Character/CharHairIdle", contentManager);
            texCharHeadIdle = LoadTexture("Character/CharHeadIdle", contentManager);
            texCharTorsoIdle = LoadTexture("Character/CharTorsoIdle", contentManager);
            texCharLegsIdle = LoadTexture("Character/CharLegsIdle", contentManager);
            texCharShield = LoadTexture("Character/CharShield", contentManager);
            
            texWeaponRROD = LoadTexture("Character/WeaponRROD", contentManager);
            texWeaponPistol = LoadTexture("Character/WeaponPistol", contentManager);
            texWeaponMagnum = LoadTexture("Character/WeaponMagnum", contentManager);
            texWeaponMachinegun = LoadTexture("Character/WeaponMachinegun", contentManager);
            texWeaponRPG = LoadTexture("Character/WeaponRPG", contentManager);

            // Environment
            texWeaponCrate = LoadTexture("World/WeaponCrate", contentManager);

            texBackground = LoadTexture("World/Background", contentManager);
            texElevatorClosed = LoadTexture("World/ElevatorClosed", contentManager);

            // Gui
            texMenuBorder = LoadTexture("Gui/MenuBorder", contentManager);
            texMenuBorderCorner = LoadTexture("Gui/MenuBorderCorner", contentManager);
            texMenuLogo = LoadTexture("Gui/MenuLogo", contentManager);
            texMenuKeyShiftLeft = LoadTexture("Gui/KeyShiftLeft", contentManager);
            texMenuKeyShiftRight = LoadTexture("Gui/KeyShiftRight", contentManager);
            texMenuKeyControllerStart = LoadTexture("Gui/ControllerStart", contentManager);
            texScoreboardPlayerInfoBar = LoadTexture("Scoreboard/PlayerInfoBar", contentManager);

            // Bodyparts
            texBodyparts = new Texture2D[6];
            // The array length drives the loop, giving the file names bodypart0 through bodypart5.
            for (int a = 0; a < texBodyparts.Length; a++)
            {
                texBodyparts[a] = LoadTexture("Bodyparts/bodypart" + a, contentManager);
            }

            // Monster
            texFloatingMonster = LoadTexture("Monsters/FloatingMonster", contentManager);

            // Start Menu
            texStartBack = LoadTexture("Startscreen/Background", contentManager);
            texStartSign = LoadTexture("Startscreen/Sign", contentManager);
            // The array has six slots, and the loop below fills indices 0 to 2 from Text0 to
            // Text2.
            texStartTexts = new Texture2D[6];
            for (int a = 0; a < 3; a++)
            {
                texStartTexts[a] = LoadTexture("Startscreen/Text" + a, contentManager);
            }
            texStartPressKey = LoadTexture("Startscreen/PressKeyText", contentManager);


            texLogoFlatRedBall = LoadTexture("Startscreen/LogoFlatRedBall", contentManager);
            texLogoObraNia = LoadTexture("Startscreen/LogoObraNia", contentManager);
            
            // Animations
            aniCharLegsRun = LoadAnimation("Character/AniCharLegsRun", contentManager);
            aniShotgunReload = LoadAnimation("Character/AniShotgunReload", contentManager);
            aniElevatorOpenAndClose = LoadAnimation("World/AniElevatorOpenAndClose", contentManager);

            aniSignFlicker = LoadAnimation("StartScreen/AniSignFlicker", contentManager);
            aniPressKeyFlicker = LoadAnimation("StartScreen/AniPressKeyFlicker", contentManager);
        }

        #endregion //Initialization

        #region Public Methods

        /// <summary>
        /// For fontName Clock this reads the texture Fonts\Clock and the descriptor
        /// Fonts\Clock.fnt, both relative to the Content folder.
        /// </summary>
        public static BitmapFont LoadFont(string fontName, string contentManager)
        {
            return new BitmapFont(FontsDirectory + fontName, FontsDirectory + fontName + ".fnt", contentManager);
        }

        /// <summary>
        /// The path is relative to Content\Graphics; for example, Character/CharShield becomes
        /// Graphics\Character/CharShield.
        /// </summary>
        public static Texture2D LoadTexture(string strSprite, string strContentManager)
        {
            return FlatRedBallServices.Load<Texture2D>(GraphicsDirectory + strSprite, strContentManager);
        }

        public static AnimationChain LoadAnimation(string strAnimation, string strContentManager)
        {
            // Loads the chain list file and keeps only its first chain; a file with an empty list
            // throws on the index.
            return FlatRedBallServices.Load<AnimationChainList>(GraphicsDirectory + strAnimation, strContentManager)[0];
        }

        #endregion //Public Methods
    }
}
