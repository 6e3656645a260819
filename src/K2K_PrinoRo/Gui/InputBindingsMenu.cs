/*
 * Shows the four game actions (left, right, jump, fire) for one input type and lets the player
 * rebind them for the two keyboard types. The constructor adds one item per action, whose
 * description text comes from the user settings through GetBindingForItem, plus a Back item.
 * Clicking an action on a keyboard type starts a three-state listening cycle. Update skips one
 * pass, then takes the next newly pushed key, writes it to the settings through AssignBinding and
 * refreshes the item text through StopListening. Menu item indexes and GameKeys values are the
 * same numbers, so the selected index is cast straight to an action. Controller bindings are only
 * displayed.
 */
using K2K_PrinoRo.Others;
using FlatRedBall.Input;
namespace K2K_PrinoRo.Gui
{
    public class InputBindingsMenu : GuiWindowFullScreen
    {
        #region Private Fields
        /// <summary>
        /// Moves NotListening → WaitOneUpdate (on click) → Listening (after one skipped Update) →
        /// NotListening (on Escape or a captured key).
        /// </summary>
        private enum ListeningStates { NotListening, WaitOneUpdate, Listening }
        /// <summary>
        /// The values 0–3 double as menu item indexes; the Back item uses index 7, which falls
        /// outside this range.
        /// </summary>
        private enum GameKeys { Left, Right, Jump, Fire } // Corresponds with the "non back button" indexes

        private ListeningStates listeningState;
        /// <summary>
        /// Keyboard1 and Keyboard2 bindings can be edited; every other value is handled as a
        /// controller and is only displayed.
        /// </summary>
        private K2K_PrinoRo.Input.InputTypes inputType;
        #endregion

        #region Constructor

        /// <summary>
        /// The title uses "controllers" for the Controller type and the enum name for any other
        /// type, for example "bindings for Keyboard1".
        /// </summary>
        public InputBindingsMenu(GuiManager guiManager, K2K_PrinoRo.Input.InputTypes inputType)
            : base(guiManager, "bindings for " + (inputType == K2K_PrinoRo.Input.InputTypes.Controller ? "controllers" : inputType.ToString()))
        {
            this.inputType = inputType;
            this.listeningState = ListeningStates.NotListening;
            
            // Add a menu item for each binding:
            this.AddMenuItem((int)GameKeys.Left, "left", this.GetBindingForItem((int)GameKeys.Left),
                new GuiMenuItem.GuiItemDelegate((item) => this.BindingClicked(item, GameKeys.Left)), null, null).ShowDescriptionWhenNotSelected = true;
            this.AddMenuItem((int)GameKeys.Right, "right", this.GetBindingForItem((int)GameKeys.Right),
                new GuiMenuItem.GuiItemDelegate((item) => this.BindingClicked(item, GameKeys.Right)), null, null).ShowDescriptionWhenNotSelected = true;
            this.AddMenuItem((int)GameKeys.Jump, "jump", this.GetBindingForItem((int)GameKeys.Jump),
                new GuiMenuItem.GuiItemDelegate((item) => this.BindingClicked(item, GameKeys.Jump)), null, null).ShowDescriptionWhenNotSelected = true;
            this.AddMenuItem((int)GameKeys.Fire, "fire", this.GetBindingForItem((int)GameKeys.Fire),
                new GuiMenuItem.GuiItemDelegate((item) => this.BindingClicked(item, GameKeys.Fire)), null, null).ShowDescriptionWhenNotSelected = true;

            // Add back menu item
            this.AddMenuItem(7, "Back", "", new GuiMenuItem.GuiItemDelegate(this.BackClicked), null, null);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// base.Update runs only while not listening, so the selection cannot move during a capture
        /// and selectionIndex still points at the clicked item when the key is assigned.
        /// </summary>
        public override void Update()
        {
            // Check if we're listening for a pressed button
            if (this.listeningState == ListeningStates.WaitOneUpdate)
            {
                this.listeningState = ListeningStates.Listening;
                return;
            }

            if (this.listeningState == ListeningStates.Listening)
            {
                // Escape is checked before the key scan, so it cancels the capture and can never
                // be bound; StopListening then puts back the old binding text.
                if (InputManager.Keyboard.KeyPushed(Microsoft.Xna.Framework.Input.Keys.Escape))
                {
                    this.StopListening();
                    return;
                }
                // GetPressedKeys lists every key held down, so KeyPushed narrows this to keys
                // newly pressed this frame. A key already held when listening began is ignored,
                // and if several are pushed at once the first one in array order wins.
                var keysPressed = Microsoft.Xna.Framework.Input.Keyboard.GetState().GetPressedKeys();
                for (int i = 0; i < keysPressed.Length; i++)
                {
                    if (keysPressed[i] != Microsoft.Xna.Framework.Input.Keys.None && InputManager.Keyboard.KeyPushed(keysPressed[i]))
                    {
                        this.AssignBinding(this.GetKeyForIndexMenuItem(this.selectionIndex), keysPressed[i]);
                        this.StopListening();
                        return;
                    }
                }
            }
            else
            {
                base.Update();
            }
        }
        #endregion

        #region Private Methods

        // Menu item methods:
        private void BindingClicked(GuiMenuItem item, GameKeys gameKey)
        {
            // Clicks on controller items do nothing, so listening never starts for them.
            if (this.inputType == K2K_PrinoRo.Input.InputTypes.Keyboard1 || this.inputType == K2K_PrinoRo.Input.InputTypes.Keyboard2)
            {
                // The placeholder stays until StopListening rewrites the description.
                item.TextDescription.DisplayText = "...";
                this.listeningState = ListeningStates.WaitOneUpdate;
                this.AcceptingInput = false;
            }
        }
        private void BackClicked(GuiMenuItem item)
        {
            // Bindings were already written to Info.userSettings when they were captured, so
            // closing the menu only removes the window.
            this.GuiManager.RemoveWindow(this);
        }

        private void StopListening()
        {
            this.listeningState = ListeningStates.NotListening;
            // The text is reread from the settings, so it shows the new key after AssignBinding or
            // the unchanged key after Escape.
            this.menuItems[this.selectionIndex].TextDescription.DisplayText = GetBindingForItem(this.selectionIndex);
        }

        /// <summary>
        /// The index is cast to GameKeys, then looked up per input type. "Unknown" is returned when
        /// a keyboard type meets an index outside 0–3.
        /// </summary>
        private string GetBindingForItem(int menuItemIndex)
        {
            var gameKey = this.GetKeyForIndexMenuItem(menuItemIndex);
            switch (this.inputType)
            {
                case K2K_PrinoRo.Input.InputTypes.Keyboard1:
                    switch (gameKey)
                    {
                        case GameKeys.Left: return Info.userSettings.Keyboard1Left.ToString();
                        case GameKeys.Right: return Info.userSettings.Keyboard1Right.ToString();
                        case GameKeys.Jump: return Info.userSettings.Keyboard1Jump.ToString();
                        case GameKeys.Fire: return Info.userSettings.Keyboard1Fire.ToString();
                    }
                    break;
                case K2K_PrinoRo.Input.InputTypes.Keyboard2:
                    switch (gameKey)
                    {
                        case GameKeys.Left: return Info.userSettings.Keyboard2Left.ToString();
                        case GameKeys.Right: return Info.userSettings.Keyboard2Right.ToString();
                        case GameKeys.Jump: return Info.userSettings.Keyboard2Jump.ToString();
                        case GameKeys.Fire: return Info.userSettings.Keyboard2Fire.ToString();
                    }
                    break;
                // Covers Controller and any other input type, using fixed text and the Info button
                // values.
                default: // Xbox controller
                    switch (gameKey)
                    {
                        case GameKeys.Left: case GameKeys.Right: return "Left stick / D-pad";
                        case GameKeys.Jump: return Info.XboxJump.ToString() + " / " + Info.XboxJumpAlt.ToString();
                        case GameKeys.Fire: return "Right trigger / " + Info.XboxFireAlt.ToString();
                    }
                    break;
            }
            return "Unknown";
        }

        /// <summary>
        /// For input types other than Keyboard1 and Keyboard2 the switch matches nothing and the
        /// settings stay unchanged.
        /// </summary>
        private void AssignBinding(GameKeys key, Microsoft.Xna.Framework.Input.Keys binding)
        {
            switch (this.inputType)
            {
                case K2K_PrinoRo.Input.InputTypes.Keyboard1:
                    switch (key)
                    {
                        case GameKeys.Left: Info.userSettings.Keyboard1Left = binding; break;
                        case GameKeys.Right: Info.userSettings.Keyboard1Right = binding; break;
                        case GameKeys.Jump: Info.userSettings.Keyboard1Jump = binding; break;
                        case GameKeys.Fire: Info.userSettings.Keyboard1Fire = binding; break;
                    }
                    break;
                case K2K_PrinoRo.Input.InputTypes.Keyboard2:
                    switch (key)
                    {
                        case GameKeys.Left: Info.userSettings.Keyboard2Left = binding; break;
                        case GameKeys.Right: Info.userSettings.Keyboard2Right = binding; break;
                        case GameKeys.Jump: Info.userSettings.Keyboard2Jump = binding; break;
                        case GameKeys.Fire: Info.userSettings.Keyboard2Fire = binding; break;
                    }
                    break;
            }
        }

        private int GetIndexMenuItemForKey(GameKeys key)
        {
            // An identity cast; it and GetKeyForIndexMenuItem must change together if the item
            // order ever stops matching GameKeys.
            return (int)key; // The list are the same now..
        }

        private GameKeys GetKeyForIndexMenuItem(int index)
        {
            return (GameKeys)index; // The list are the same now..
        }

        #endregion
    }
}
