/*
 * A full-screen menu where players join or leave by pressing Start on a gamepad or a shift key,
 * and where the game is then started. Each Update first applies join and leave presses to the
 * shared Kill2KillGame.Players array, then rebuilds the four player rows from that array and
 * enables the Start item while at least one slot is filled. Clicking a joined row opens a
 * ChangeNameMenu for that player. In MonsterKill mode, Start may first open a ChangeNameMenu with
 * StartGame as its callback, so the game starts only after that name is confirmed.
 */
namespace K2K_PrinoRo.Gui
{
    using System;
    using System.Linq;
    using FlatRedBall;
    using FlatRedBall.Graphics;
    using FlatRedBall.Input;
    using K2K_PrinoRo.Entities;
    using K2K_PrinoRo.Input;
    using K2K_PrinoRo.Others;
    using K2K_PrinoRo.Screens;
    using Killerdata.Domain;
    using Constants = Killerdata.Domain.Constants;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;

    /// <summary>Login screen.</summary>
    public class LoginMenu : GuiWindowFullScreen
    {
        /// <summary>Index of menu item for starting a game.</summary>
        private const int startItemIndexInWindow = 4;

        /// <summary>Color for description strings.</summary>
        private readonly Color ColorDescription = Color.Gray;

        /// <summary>Reference to main menu.</summary>
        private ScrMenus scrMenus;

        /// <summary>Item menus for a player to be login in.</summary>
        private GuiMenuItem[] playerItems;

        /// <summary>Start item that starts the game.</summary>
        private GuiMenuItem startItem;

        /// <summary>Game window description.</summary>
        private Text textJoinDescription;

        /// <summary>Sprite showing the left shift key.</summary>
        private Sprite keyShiftLeftSprite;

        /// <summary>Sprite showing the right shift key.</summary>
        private Sprite keyShiftRightSprite;

        /// <summary>Sprite showing the controller start button.</summary>
        private Sprite keyControllerStartSprite;

        /// <summary>Initializes a new instance of the <see cref="LoginMenu" /> class.</summary>
        /// <param name="guiManager">Gui manager for this window.</param>
        /// <param name="scrMenus">Reference to main menu.</param>
        public LoginMenu(GuiManager guiManager, ScrMenus scrMenus)
            : base(guiManager, "add or remove players")
        {
            this.scrMenus = scrMenus;

            // Create key sprites
            this.keyShiftLeftSprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texMenuKeyShiftLeft);
            // These three key images sit on the same row as textJoinDescription, in the gaps left
            // by the runs of spaces in its text.
            this.keyShiftLeftSprite.PixelSize = 0.5f;
            this.keyShiftLeftSprite.AttachTo(this, false);
            this.keyShiftLeftSprite.RelativePosition = new Vector3(35, 175, 0.1f);
            this.keyShiftRightSprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texMenuKeyShiftRight);
            this.keyShiftRightSprite.PixelSize = 0.5f;
            this.keyShiftRightSprite.AttachTo(this, false);
            this.keyShiftRightSprite.RelativePosition = new Vector3(-105, 175, 0.1f);
            this.keyControllerStartSprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texMenuKeyControllerStart);
            this.keyControllerStartSprite.PixelSize = 0.5f;
            this.keyControllerStartSprite.AttachTo(this, false);
            this.keyControllerStartSprite.RelativePosition = new Vector3(165, 175, 0.1f);

            // Create menu items for setting up players joining
            this.playerItems = new GuiMenuItem[4];
            // Row i matches slot i of Players, and the Update loop relies on that. Rows start
            // disabled and are enabled once a player fills the slot.
            for (int i = 0; i < 4; i++)
            {
                var item = this.AddMenuItem(i, "Player " + (i + 1), string.Empty, PlayerClicked);
                item.IsEnabled = false;
                item.ShowDescriptionWhenNotSelected = true;
                this.playerItems[i] = item;
            }

            // Rows 5 and 7 leave blank rows at 4 and 6. As the fifth item added, Start has list
            // position 4, which is startItemIndexInWindow.
            this.startItem = this.AddMenuItem(5, "Start", string.Empty, StartClicked);
            // Covers coming back to this menu with players already joined.
            this.startItem.IsEnabled = scrMenus.Kill2KillGame.Players.Count(p => p != null) > 0;

            this.AddMenuItem(7, "Back", string.Empty, BackClicked);

            this.textJoinDescription = TextManager.AddText("press                      or                       or                       ", ContentCentre.fntMenuItemDescription);
            this.textJoinDescription.AttachTo(this, false);
            this.textJoinDescription.RelativePosition = new Vector3(0, 180, 0.1f);
            this.textJoinDescription.HorizontalAlignment = HorizontalAlignment.Center;
            this.textJoinDescription.VerticalAlignment = VerticalAlignment.Center;
            this.textJoinDescription.ColorOperation = FlatRedBall.Graphics.ColorOperation.ColorTextureAlpha;
            this.textJoinDescription.Red = this.ColorDescription.R / 255f;
            this.textJoinDescription.Green = this.ColorDescription.G / 255f;
            this.textJoinDescription.Blue = this.ColorDescription.B / 255f;
            this.textJoinDescription.Scale = this.textJoinDescription.Spacing = 18;
            this.textJoinDescription.NewLineDistance = 27;
        }

        /// <summary>Update this menu.</summary>
        public override void Update()
        {
            // The base update runs first, so selectionIndex is current before the rows are
            // relabelled below.
            base.Update();

            // Join or leave players
            this.CheckPlayersJoinOrLeave();

            // Update player item states
            for (int i = 0; i < 4; i++)
            {
                var item = this.playerItems[i];
                // A null slot means no player has joined that position.
                var player = this.scrMenus.Kill2KillGame.Players[i];

                if (player != null)
                {
                    // Player has joined
                    item.TextTitle.DisplayText = player.GetName();
                    item.IsEnabled = true;
                    string inputUsed = player.Input.InputType.ToString();
                    // The highlighted joined row gets " - change", because OK on it opens the
                    // rename window.
                    if (this.selectionIndex == i)
                    {
                        item.TextTitle.DisplayText += " - change";
                    }

                    // Shows the input enum name, such as Keyboard1. ShowDescriptionWhenNotSelected
                    // keeps it visible on every row.
                    item.TextDescription.DisplayText = inputUsed;
                }
                else
                {
                    // No player has joined
                    item.IsEnabled = false;
                    item.TextTitle.DisplayText = "Player " + (i + 1);
                    item.TextDescription.DisplayText = string.Empty;
                }
            }

            // This fires only on the frame the first player joins. It moves the selection by the
            // gap to Start; from selectionY 0 that is 4 steps down. On later frames the player can
            // navigate freely.
            if (!this.startItem.IsEnabled && this.scrMenus.Kill2KillGame.Players.Count(p => p != null) > 0)
            {
                this.startItem.IsEnabled = true;

                // Move focus to start item
                this.VerticalMovement(LoginMenu.startItemIndexInWindow - this.selectionY, false);
            }

            // When the last player leaves, Start is disabled again.
            if (this.startItem.IsEnabled && this.scrMenus.Kill2KillGame.Players.Count(p => p != null) == 0)
            {
                this.startItem.IsEnabled = false;
            }
        }

        /// <summary>Call this method for freeing up any left-overs.</summary>
        public override void Dispose()
        {
            // The constructor added these sprites and text to the global managers, so they must be
            // removed here or they would stay on screen.
            FlatRedBall.SpriteManager.RemoveSprite(this.keyShiftLeftSprite);
            FlatRedBall.SpriteManager.RemoveSprite(this.keyShiftRightSprite);
            FlatRedBall.SpriteManager.RemoveSprite(this.keyControllerStartSprite);
            TextManager.RemoveText(this.textJoinDescription);
            base.Dispose();
        }

        /// <summary>Check joined players</summary>
        private void CheckPlayersJoinOrLeave()
        {
            Xbox360GamePad gamepad;
            // The loop stops at four pads, or fewer if fewer are reported. Pad i is compared with,
            // and cast to, the InputTypes value whose integer is i.
            for (int i = 0; i < Math.Min(4, InputManager.Xbox360GamePads.Length); i++)
            {
                gamepad = InputManager.Xbox360GamePads[i];
                // A slot already bound to this pad means the press is a leave, otherwise it is a
                // join.
                if (gamepad.ButtonPushed(Xbox360GamePad.Button.Start))
                {
                    // Player not joined, add or change profile
                    if (this.scrMenus.Kill2KillGame.Players.Count(o => o != null && (int)o.Input.InputType == i) == 0)
                    {
                        this.scrMenus.Kill2KillGame.HandlePlayerJoin((InputTypes)i);
                    }
                    else
                    {
                        this.scrMenus.Kill2KillGame.HandlePlayerLeave((InputTypes)i);
                    }

                    // Only the lowest-indexed pad that pushed Start in this frame is handled.
                    break;
                }
            }

            // Keyboard1
            if (InputManager.Keyboard.KeyPushed(Keys.RightShift))
            {
                // Keyboard presses are checked separately from gamepad presses. Right shift
                // toggles Keyboard1, and because of the else-if, left shift is ignored in a frame
                // where right shift was pushed.
                if (this.scrMenus.Kill2KillGame.Players.Count(o => o != null && o.Input.InputType == InputTypes.Keyboard1) == 0)
                {
                    this.scrMenus.Kill2KillGame.HandlePlayerJoin(InputTypes.Keyboard1);
                }
                else
                {
                    this.scrMenus.Kill2KillGame.HandlePlayerLeave(InputTypes.Keyboard1);
                }
            }

            // Keyboard2
            else if (InputManager.Keyboard.KeyPushed(Keys.LeftShift))
            {
                if (this.scrMenus.Kill2KillGame.Players.Count(o => o != null && o.Input.InputType == InputTypes.Keyboard2) == 0)
                {
                    this.scrMenus.Kill2KillGame.HandlePlayerJoin(InputTypes.Keyboard2);
                }
                else
                {
                    this.scrMenus.Kill2KillGame.HandlePlayerLeave(InputTypes.Keyboard2);
                }
            }
        }

        /// <summary>A player profile was clicked.</summary>
        /// <param name="item">Selected menu item.</param>
        private void PlayerClicked(GuiMenuItem item)
        {
            // Limits the selection to the four player rows before it indexes Players.
            if (this.selectionIndex >= 0 && this.selectionIndex < 4)
            {
                var player = this.scrMenus.Kill2KillGame.Players[this.selectionIndex];
                if (player != null)
                {
                    // No callback is passed. The new name goes into userSettings, and the next
                    // Update shows it through GetName.
                    this.GuiManager.AddWindow(new ChangeNameMenu(this.GuiManager, Info.userSettings, player));
                }
            }
        }

        /// <summary>Start was clicked. Last checkup and start a new game.</summary>
        /// <param name="item">Selected menu item.</param>
        private void StartClicked(GuiMenuItem item)
        {
            // In MonsterKill with two or more players, the team name is asked for first. StartGame
            // runs only when OK is pressed with a non-empty name, and Back closes the prompt
            // without starting.
            if (this.scrMenus.Kill2KillGame.LastChosenGameMode == Constants.GameModesEnum.MonsterKill)
            {
                // Offer changing of a team name
                if (this.scrMenus.Kill2KillGame.Players.Count(p => p != null) >= 2)
                {
                    this.GuiManager.AddWindow(new ChangeNameMenu(this.GuiManager, Info.userSettings, this.StartGame));
                    // Returning here stops the game from starting before the prompt closes.
                    return;
                }
            }

            // The first joined slot. With exactly one player, this is that player.
            var player = this.scrMenus.Kill2KillGame.Players.FirstOrDefault(p => p != null);

            if (this.scrMenus.Kill2KillGame.LastChosenGameMode == Constants.GameModesEnum.MonsterKill)
            {
                // Checking Count == 1 first ensures player is not null before GetName is called. A
                // lone player still using a default name is asked to choose one.
                if (this.scrMenus.Kill2KillGame.Players.Count(p => p != null) == 1
                    && Info.DefaultNames.Contains(player.GetName()))
                {
                    // Offer changing of a player name
                    this.GuiManager.AddWindow(new ChangeNameMenu(this.GuiManager, Info.userSettings, player, this.StartGame));
                    return;
                }
            }

            // All other cases start immediately: other modes, or MonsterKill with one player who
            // already has a custom name.
            this.StartGame();
        }

        /// <summary>Start the game.</summary>
        private void StartGame()
        {
            // Used as the nameChangeDone callback for ChangeNameMenu, so it must stay
            // parameterless.
            this.scrMenus.StartGame();
        }

        /// <summary>Back was clicked, close this menu.</summary>
        /// <param name="item">Selected menu item.</param>
        private void BackClicked(GuiMenuItem item)
        {
            // Closing only removes this window; joined players stay in Players.
            this.GuiManager.RemoveWindow(this);
        }
    }
}
