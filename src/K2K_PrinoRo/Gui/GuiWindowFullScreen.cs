namespace K2K_PrinoRo.Gui
{
    using Microsoft.Xna.Framework;

    /// <summary>Non-windowed gui window is normaly used to show menus.</summary>
    public abstract class GuiWindowFullScreen : GuiWindow
    {
        /// <summary>Constant X offset for menu items.</summary>
        private const float XLeft = -300;

        /// <summary>Constant Y offset for menu items.</summary>
        private const float YTop = 100;

        /// <summary>Initializes a new instance of the <see cref="GuiWindowFullScreen" /> class.</summary>
        /// <param name="guiManager">Reference to gui manager for this window.</param>
        /// <param name="title">Text title for this window.</param>
        public GuiWindowFullScreen(GuiManager guiManager, string title)
            : base(guiManager, title)
        {
            // This gives a background of ScaleX 640 and ScaleY 360. The borders are hidden because
            // the window fills the view.
            this.Width = 1280;
            this.Height = 720;
            this.borderTop.Visible = false;
            this.borderBottom.Visible = false;
            this.borderLeft.Visible = false;
            this.borderRight.Visible = false;
        }

        /// <summary>Add menu item to position in the window.</summary>
        /// <param name="index">Index on row on which to display menu item.</param>
        /// <param name="text">Text title of this item.</param>
        /// <param name="description">Text description shown when this item is selected.</param>
        /// <param name="onOkPressed">Ok button pressed event.</param>
        /// <param name="onNextPressed">Next button pressed event.</param>
        /// <param name="onPrevPressed">Prev button pressed event.</param>
        /// <returns>Created menu item reference.</returns>
        public GuiMenuItem AddMenuItem(
            int index,
            string text,
            string description,
            GuiMenuItem.GuiItemDelegate onOkPressed,
            GuiMenuItem.GuiItemDelegate onNextPressed = null,
            GuiMenuItem.GuiItemDelegate onPrevPressed = null)
        {
            // X is fixed and the row index sets Y as YTop - StandardItemHeight * index. The row
            // affects only position, so skipped rows leave blank space.
            GuiMenuItem item = new GuiMenuItem(this, text, description, new Vector2(XLeft, YTop - (GuiMenuItem.StandardItemHeight * index)), onOkPressed, onNextPressed, onPrevPressed);
            this.AddMenuItem(item);
            return item;
        }

        /// <summary>The back button was pressed. Close this menu.</summary>
        public override void BackPressed()
        {
            // Closing goes through the manager, which owns the window list.
            this.GuiManager.RemoveWindow(this);
        }

        /// <summary>The start button was pressed.</summary>
        public override void StartPressed()
        {
            //// Do nothing
        }

        /// <summary>This window has gained input focus at the moment.</summary>
        public override void GainFocus()
        {
            //// Do nothing
        }

        /// <summary>This window has lost input focus at the moment.</summary>
        public override void LoseFocus()
        {
            //// Do nothing
        }
    }
}
