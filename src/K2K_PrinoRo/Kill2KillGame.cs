/*
 * Drives the whole program as the XNA game. It sets up FlatRedBall full screen with a 16:9
 * letterboxed camera, runs each frame's update and draw, keeps up to four joined players and
 * handles screen changes and a highscore cache. Start-up passes ScrLoad → ScrStart → ScrCredits →
 * ScrMenus through the *Finished callbacks. isLoading stays true until the load screen reports
 * back, and until then only ScreenManager activity runs. While a GUI window is open on ScrGame,
 * game time is frozen and screen activity is skipped. Highscores are cached per mode for 30
 * seconds, merging local lists from user settings with lists returned through a
 * CommunicationHelper callback.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Gui;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Killerdata.Domain.Constants;
using Killerdata.Domain.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using K2K_PrinoRo.Input;

namespace K2K_PrinoRo
{
    public class Kill2KillGame : Game
    {
        GraphicsDeviceManager graphicsDeviceMan;

        /// <summary>
        /// These three fields form the highscore cache: when it was last refreshed, the lists, and
        /// the game mode they belong to.
        /// </summary>
        DateTime highscoresTimeRetrieved;
        HighscoreAggregate cachedHighscores;
        GameModesEnum cachedHighscoresGameMode;

        public GuiManager GuiManager { get; private set; }
        public Player[] Players { get; private set; }
        public GameModesEnum LastChosenGameMode { get; private set; }
        /// <summary>
        /// Set when UserSettings.LoadUserSettings returns false.
        /// </summary>
        public bool errorOnLoadingSettings { get; private set; }

        /// <summary>
        /// True from construction until LoadScreenFinished. While it is set, AudioManager and
        /// GuiManager are not updated and Dispose does not dispose the GuiManager.
        /// </summary>
        private bool isLoading;

        public Kill2KillGame()
        {
            graphicsDeviceMan = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            isLoading = true;
            // Four fixed slots; a player's slot index equals its PlayerIndex, and empty slots are
            // null.
            Players = new Player[4];
        }

        protected override void Initialize()
        {
            // Load settings
            errorOnLoadingSettings = !UserSettings.LoadUserSettings(out Info.userSettings);

            // Preload flatRedBall Stuff
            GraphicsOptions graphicsOptions = new GraphicsOptions();
            graphicsOptions.SuspendDeviceReset();
            graphicsOptions.TextureFilter = TextureFilter.Point;
            graphicsOptions.UseMultiSampling = false;
            // The back buffer uses the desktop's current display mode, so the letterboxing below
            // is worked out from that size.
            graphicsOptions.SetFullScreen(GraphicsDevice.Adapter.CurrentDisplayMode.Width, GraphicsDevice.Adapter.CurrentDisplayMode.Height);
            graphicsOptions.ResumeDeviceReset();
            FlatRedBall.FlatRedBallServices.InitializeFlatRedBall(this, graphicsDeviceMan, graphicsOptions);
            graphicsOptions.BackgroundColor = Info.backgroundColor;

            Rectangle properDestinationRectangle = GetProperDestinationRectangle();

            // The camera works in world units of Info.WorldWidth × Info.WorldHeight rather than
            // pixels and draws into the letterboxed rectangle.
            FlatRedBall.SpriteManager.Camera.UsePixelCoordinates(false, Info.WorldWidth, Info.WorldHeight);
            FlatRedBall.SpriteManager.Camera.DestinationRectangle = properDestinationRectangle;
            IsMouseVisible = false;
            ((Form)FlatRedBall.FlatRedBallServices.Owner).FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;

            // Fills the highscore cache at start-up; the result is not used here.
            GetHighscores(GameModesEnum.MonsterKill);

            // The load screen runs first and must call LoadScreenFinished, or isLoading never
            // clears.
            ScreenManager.Start(typeof(ScrLoad).FullName);

            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Created in LoadContent, which runs after Initialize, so it does not exist yet while
            // the load screen is running.
            GuiManager = new GuiManager(25f);
        }

        protected override void Dispose(bool disposing)
        {
            VibrationManager.Instance.StopAllVibration();
            if (!isLoading && GuiManager != null)
            {
                GuiManager.Dispose();
            }

            base.Dispose(disposing);
        }


        protected override void Update(GameTime gameTime)
        {
            VibrationManager.Instance.Update();
            CommunicationHelper.Update();
            // When the window is not active, only vibration and communication are updated; game,
            // audio and GUI are left alone.
            if (IsActive)
            {
                FlatRedBall.FlatRedBallServices.Update(gameTime);
                if (!isLoading)
                {
                    AudioManager.Instance.Update();
                    // An open window on ScrGame sets TimeFactor to 0 and skips screen activity. On
                    // other screens, windows do not block screen activity.
                    if (GuiManager.HasWindows && ScreenManager.CurrentScreen is ScrGame)
                    {
                        // Game has pause menu, pause game logic:
                        FlatRedBall.TimeManager.TimeFactor = 0;
                    }
                    else
                    {
                        ScreenManager.Activity();
                        FlatRedBall.TimeManager.TimeFactor = 1;
                    }
                    // The GUI is updated after the screen, and only when the current screen asks
                    // for it.
                    if (ScreenManager.CurrentScreen.ShouldUpdateGui)
                    {
                        GuiManager.Update();
                    }
                }
                else
                {
                    ScreenManager.Activity();
                }
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Prepare the lightmap
            if (ScreenManager.CurrentScreen is ScrGame)
                ((ScrGame)ScreenManager.CurrentScreen).LightEngine.PrepareLightmap();

            // The lightmap must be prepared before this call so that the draw uses the current
            // lighting.
            FlatRedBall.FlatRedBallServices.Draw();

            base.Draw(gameTime);
        }

        public void LoadScreenFinished()
        {
            isLoading = false;
            GoToStartScreen();
        }

        public void StartScreenFinished()
        {
            GoToCredits();
        }

        public void CreditsScreenFinished()
        {
            GoToMainMenu();
        }

        /// <summary>
        /// Fits a 16:9 area centred on the display. For 1920×1200 (ratio 1.6): height 1920/1.778 =
        /// 1080 and y = (1200−1080)/2 = 60, giving (0,60,1920,1080). For 2560×1080: width
        /// 1080×1.778 = 1920 and x = 320. The first rectangle is overwritten in every branch.
        /// </summary>
        public Rectangle GetProperDestinationRectangle()
        {
            Rectangle properDestinationRectangle = new Rectangle(0, 0, Info.ResolutionWidth, Info.ResolutionHeight);
            int screenWidth = GraphicsDevice.Adapter.CurrentDisplayMode.Width;
            int screenHeight = GraphicsDevice.Adapter.CurrentDisplayMode.Height;
            // Fix aspect ratio
            float aspectRatio = 16.0f / 9.0f;
            float currentScreenAspectRatio = (float)screenWidth / (float)screenHeight;
            if (currentScreenAspectRatio < aspectRatio)
            {
                // Current resolution is to square, black on top/bottom
                float newScreenHeight = (float)screenWidth / aspectRatio;
                properDestinationRectangle = new Rectangle(0, (int)(screenHeight - newScreenHeight) / 2, screenWidth, (int)newScreenHeight);
            }
            else if (currentScreenAspectRatio > aspectRatio)
            {
                // Current resolution is too thin, black on left/right
                float newScreenWidth = (float)screenHeight * aspectRatio;
                properDestinationRectangle = new Rectangle((int)(screenWidth - newScreenWidth) / 2, 0, (int)newScreenWidth, screenHeight);
            }
            else
            {
                properDestinationRectangle = new Rectangle(0, 0, screenWidth, screenHeight);
            }
            return properDestinationRectangle;
        }

        public void HandlePlayerJoin(InputTypes inputType)
        {
            // Takes the lowest free slot for any input type; when all four slots are taken it
            // returns −1 and the join is ignored.
            int nextPlayerIndex = GetNextPlayerIndex(inputType);
            if (nextPlayerIndex < 0)
                return;
            Player newPlayer = new Player(nextPlayerIndex, inputType);
            Players[nextPlayerIndex] = newPlayer;
        }

        public void HandlePlayerLeave(InputTypes inputType)
        {
            // Finds the first player using this input type. Its slot is cleared before Destroy, so
            // the array never holds a destroyed player.
            Player playerToRemove = Players.FirstOrDefault(p => p != null && p.Input.InputType == inputType);
            if (playerToRemove != null)
            {
                Players[playerToRemove.PlayerIndex] = null;
                playerToRemove.Destroy();
            }
        }

        public void SetGameMode(GameModesEnum gameMode)
        {
            LastChosenGameMode = gameMode;
        }

        // Screen methods
        public void GoToStartScreen()
        {
            ScreenManager.CurrentScreen.MoveToScreen(typeof(ScrStart).FullName);
        }
        public void GoToCredits()
        {
            ScreenManager.CurrentScreen.MoveToScreen(typeof(ScrCredits).FullName);
        }
        public void GoToMainMenu()
        {
            ScreenManager.CurrentScreen.MoveToScreen(typeof(ScrMenus).FullName);
        }
        public void StartGame()
        {
            ScreenManager.CurrentScreen.MoveToScreen(typeof(ScrGame).FullName);
        }
        public void ExitKill2Kill()
        {
            // Settings are written to storage before Exit.
            Info.userSettings.SaveUserSettings();
            Exit();
        }
        /// <summary>
        /// Refreshes when there is no cache, the mode differs or the data is more than 30 seconds
        /// old. Changing mode replaces the aggregate; otherwise its lists are updated in place.
        /// Only MonsterKill fills lists, so other modes get an empty aggregate, though the
        /// timestamp is still set.
        /// </summary>
        public HighscoreAggregate GetHighscores(GameModesEnum gameMode)
        {
            // Retrieve highscores
            if (this.cachedHighscores == null || this.cachedHighscoresGameMode != gameMode || (DateTime.Now - this.highscoresTimeRetrieved).TotalSeconds > 30)
            {
                if (this.cachedHighscores == null || this.cachedHighscoresGameMode != gameMode)
                {
                    this.cachedHighscores = new HighscoreAggregate();
                    this.cachedHighscoresGameMode = gameMode;
                }

                // retrieve locals
                switch (gameMode)
                {
                    case GameModesEnum.MonsterKill:
                        {
                            this.cachedHighscores.UpdateList(new HighscoreAggregate.HighscoreList()
                            {
                                HighscoreListType = HighscoreListTypes.Local,
                                Highscores = Info.userSettings.MonsterKillHighscores
                            });
                            var gameModeName = gameMode.ToString();
                            // The callback merges the online lists into the same aggregate object
                            // this method returns.
                            CommunicationHelper.RetrieveHighscores(gameModeName, model =>
                            {
                                foreach (var list in model.HighscoreLists)
                                {
                                    this.cachedHighscores.UpdateList(list);
                                }
                            });
                        }
                        break;
                }
                this.highscoresTimeRetrieved = DateTime.Now;
            }
            return this.cachedHighscores;
        }
        /// <summary>
        /// Applies only when the cache holds this mode. For MonsterKill, entries with a score of 0
        /// or less are ignored, and every other mode is ignored.
        /// </summary>
        public void SaveEntryIntoCachedHighscores(GameModesEnum gameMode, Highscore entry)
        {
            if (this.cachedHighscores != null && this.cachedHighscoresGameMode == gameMode)
            {
                bool makeNewList = false;
                switch (gameMode)
                {
                    case GameModesEnum.MonsterKill:
                        makeNewList = entry.Score > 0;
                        break;
                }

                if (makeNewList)
                {
                    foreach (var list in this.cachedHighscores.HighscoreLists)
                    {
                        bool entered = false;
                        // The entry goes before the first lower score, so ties rank after existing
                        // equal scores. For example, 30 entering [50,30,10] lands at index 2. The
                        // list is then trimmed to Info.HighscoresListsLength. An entry that is not
                        // inserted is appended only if there is room.
                        for (int i = 0; i < list.Highscores.Count; i++)
                        {
                            if (entry.Score > list.Highscores[i].Score)
                            {
                                list.Highscores.Insert(i, entry);
                                entered = true;
                                if (list.Highscores.Count > Info.HighscoresListsLength)
                                    list.Highscores.RemoveRange(Info.HighscoresListsLength, list.Highscores.Count - Info.HighscoresListsLength);
                                break;
                            }
                        }
                        if (list.Highscores.Count < Info.HighscoresListsLength && !entered)
                        {
                            list.Highscores.Add(entry);
                        }
                        // The local list is written back to the settings so that the next save
                        // keeps it.
                        if (list.HighscoreListType == HighscoreListTypes.Local)
                        {
                            switch (gameMode)
                            {
                                case GameModesEnum.MonsterKill:
                                    Info.userSettings.MonsterKillHighscores = list.Highscores;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Linear scan returning the lowest null slot, or −1 when all four slots are taken.
        /// </summary>
        private int GetNextPlayerIndex(InputTypes inputType)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Players[i] == null)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion
    }
}
