/*
 * Base class for menu windows. It is a positioned object that creates and attaches a tinted
 * single-pixel background, four rotated border sprites, a selector sprite and a title text, and it
 * removes them all in Dispose. It keeps a list of menu items and a float cursor selectionY whose
 * floor is the selected index. Update re-selects the first enabled item when needed, updates the
 * items and places the selector beside the chosen title. VerticalMovement moves the cursor with
 * wraparound and skips disabled items, while Ok, Next and Prev are forwarded to the selected item.
 * Subclasses supply the Back, Start and focus handlers and set Width and Height, which re-lay the
 * borders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlatRedBall;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Others;
using Microsoft.Xna.Framework;
using FlatRedBall.Graphics.Animation;
using K2K_PrinoRo.Gui.GuiInput;
using Microsoft.Xna.Framework.Graphics;

namespace K2K_PrinoRo.Gui
{
    public abstract class GuiWindow : PositionedObject, IDisposable
    {
        private readonly Color ColorSelector = Color.White;

        /// <summary>
        /// Horizontal gap to the left of the selected item's title at which the selector is drawn.
        /// </summary>
        private const float SelectorXDistance = 55f;
        public delegate void GuiMenuDelegate(GuiWindow callingWindow);

        /// <summary>
        /// Fractional cursor, so analog input can build up over several calls before the index
        /// changes. For example, 1.7 selects index 1. The wrapping in VerticalMovement keeps it in
        /// [0, Count).
        /// </summary>
        protected float selectionY;
        /// <summary>
        /// True when an item has had Select called. Update uses it to decide whether to pick a new
        /// item.
        /// </summary>
        protected bool itemSelected;

        protected List<GuiMenuItem> menuItems;

        protected Sprite background;
        protected Sprite borderTop;
        protected Sprite borderBottom;
        protected Sprite borderRight;
        protected Sprite borderLeft;
        protected Sprite selector;

        public GuiManager GuiManager { get; private set; }

        protected int selectionIndex
        {
            get { return (int) Math.Floor(selectionY); }
        }

        public bool HasEnabledMenuItems
        {
            // True when at least one item is enabled. Update relies on this to guarantee that its
            // search loop finds an item.
            get { return menuItems.Count(i => i.IsEnabled) > 0; }
        }

        /// <summary>
        /// The background's ScaleX is half the width, so Width = 2 * ScaleX. For example, setting
        /// Width to 400 gives ScaleX 200, and the borders are laid out again.
        /// </summary>
        public float Width
        {
            get { return background.ScaleX * 2; }
            protected set
            {
                background.ScaleX = value / 2;
                RearrangeBorders();
            }
        }
        public float Height
        {
            get { return background.ScaleY * 2; }
            protected set
            {
                background.ScaleY = value / 2;
                RearrangeBorders();
            }
        }

        public bool AcceptingInput { get; protected set; }

        protected Text TextTitle { get; private set; }


        /// <summary>
        /// Defaults to a black background with white borders.
        /// </summary>
        protected GuiWindow(GuiManager guiManager, string title)
            : this(guiManager, title, Color.Black, Color.White)
        {

        }

        protected GuiWindow(GuiManager guiManager, string title, Color backgroundColor, Color borderColor)
        {
            GuiManager = guiManager;
            menuItems = new List<GuiMenuItem>(10);

            selectionY = 0;
            AcceptingInput = false;

            // Registers the window with the SpriteManager, so the attached sprites and text follow
            // its position.
            SpriteManager.AddPositionedObject(this);

            // Offsets Z by the number of windows GuiManager already has, so windows created later
            // get distinct depths.
            Z = GuiManager.GuiZ + GuiManager.WindowsCount;

            {
                background = SpriteManager.AddSprite(ContentCentre.texSinglePixel);

                // The background starts from a single-pixel texture; its real size comes later
                // from the Width and Height setters.
                background.PixelSize = 0.5f;
                // ColorTextureAlpha tints the texture by Red, Green and Blue. Each Color byte (0
                // to 255) is divided by 255 to give the 0 to 1 range these properties use.
                background.ColorOperation = ColorOperation.ColorTextureAlpha;
                background.Red = backgroundColor.R / 255f;
                background.Green = backgroundColor.G / 255f;
                background.Blue = backgroundColor.B / 255f;

                background.AttachTo(this, false);

                borderTop = SpriteManager.AddSprite(ContentCentre.texMenuBorder);
                borderTop.PixelSize = 0.5f;
                // The four borders share one texture and differ only by rotation: top π, bottom 0,
                // right π/2 and left 3π/2. Because of this, RearrangeBorders swaps the scale axes
                // for the sides.
                borderTop.RelativeRotationZ = (float) Math.PI;
                borderTop.ColorOperation = ColorOperation.ColorTextureAlpha;
                borderTop.AttachTo(this, false);

                borderBottom = SpriteManager.AddSprite(ContentCentre.texMenuBorder);
                borderBottom.PixelSize = 0.5f;
                borderBottom.ColorOperation = ColorOperation.ColorTextureAlpha;
                borderBottom.AttachTo(this, false);

                borderRight = SpriteManager.AddSprite(ContentCentre.texMenuBorder);
                borderRight.PixelSize = 0.5f;
                borderRight.RelativeRotationZ = (float) (Math.PI / 2.0f);
                borderRight.ColorOperation = ColorOperation.ColorTextureAlpha;
                borderRight.AttachTo(this, false);

                borderLeft = SpriteManager.AddSprite(ContentCentre.texMenuBorder);
                borderLeft.PixelSize = 0.5f;
                borderLeft.RelativeRotationZ = (float) (3.0f * Math.PI / 2.0f);
                borderLeft.ColorOperation = ColorOperation.ColorTextureAlpha;
                borderLeft.AttachTo(this, false);

                // The selector is drawn at twice its pixel-based size and placed 0.1 in front in
                // relative Z. It stays hidden until Update finds an enabled item.
                selector = SpriteManager.AddSprite(ContentCentre.texWeaponMagnum);
                selector.PixelSize = 0.5f;
                selector.ScaleX *= 2;
                selector.ScaleY *= 2;
                selector.RelativeZ = 0.1f;
                selector.ColorOperation = ColorOperation.ColorTextureAlpha;
                selector.Red = ColorSelector.R / 255f;
                selector.Green = ColorSelector.G / 255f;
                selector.Blue = ColorSelector.B / 255f;
                
                selector.Visible = false;
                selector.AttachTo(this, false);

                TextTitle = TextManager.AddText(title, ContentCentre.fntMenuDescription);
                TextTitle.AttachTo(this, false);
                TextTitle.RelativePosition = new Vector3(0, 0, 0.1f);
                TextTitle.HorizontalAlignment = HorizontalAlignment.Center;
                TextTitle.VerticalAlignment = VerticalAlignment.Center;
                TextTitle.ColorOperation = ColorOperation.ColorTextureAlpha;
                // Sets Scale and Spacing to the same value, 32.
                TextTitle.Scale = TextTitle.Spacing = 32;
                TextTitle.NewLineDistance = 48;
            }
            // Runs after all four border sprites exist, because ColorizeBorders writes to each of
            // them.
            ColorizeBorders(borderColor);

            itemSelected = false;
        }

        public virtual void Update()
        {
            // Input is accepted only after the window has been updated at least once.
            AcceptingInput = true;
            if (HasEnabledMenuItems)
            {
                // If the currently selected item has been disabled, it is dropped so that a new
                // one is picked below.
                if (!menuItems[selectionIndex].IsEnabled)
                {
                    menuItems[selectionIndex].DeSelect();
                    itemSelected = false;
                }
                if (!itemSelected)
                {
                    // This loop always ends, because HasEnabledMenuItems guarantees an enabled
                    // item. The selection goes to the first enabled item in list order.
                    int i = 0;
                    while (!menuItems[i].IsEnabled)
                    {
                        i++;
                    }
                    selectionY = i;
                    itemSelected = true;
                    menuItems[i].Select();
                }
                selector.Visible = true;
                GuiMenuItem item = menuItems[selectionIndex];
                selector.RelativeX = item.TextTitle.RelativeX - SelectorXDistance;
                selector.RelativeY = item.TextTitle.RelativeY;
            }
            else
            {
                if (itemSelected)
                {
                    menuItems[selectionIndex].DeSelect();
                    itemSelected = false;
                }
                selector.Visible = false;
            }

            // Items are updated after the selection is settled, so each item sees its current
            // selected state.
            foreach (GuiMenuItem menuItem in menuItems)
            {
                menuItem.Update();
            }

            // The selector is placed again after the item updates, so it follows any title
            // position those updates changed.
            if (HasEnabledMenuItems)
            {
                selector.Visible = true;
                GuiMenuItem item = menuItems[selectionIndex];
                selector.RelativeX = item.TextTitle.RelativeX - SelectorXDistance;
                selector.RelativeY = item.TextTitle.RelativeY;
            }

            // Updates the selector's absolute position from its new relative values now, using a
            // fixed 1/60 second step, rather than waiting for the next frame.
            this.selector.UpdateDependencies(1 / 60.0);
        }

        public virtual void Dispose()
        {
            // Items are disposed before the list is cleared; afterwards every sprite, the window
            // itself and the title text are removed from their managers.
            foreach (GuiMenuItem menuItem in menuItems)
            {
                menuItem.Dispose();
            }
            menuItems.Clear();
            SpriteManager.RemoveSprite(background);
            SpriteManager.RemoveSprite(borderTop);
            SpriteManager.RemoveSprite(borderBottom);
            SpriteManager.RemoveSprite(borderRight);
            SpriteManager.RemoveSprite(borderLeft);
            SpriteManager.RemoveSprite(selector);
            SpriteManager.RemovePositionedObject(this);
            TextManager.RemoveText(TextTitle);
        }

        public virtual void VerticalMovement(float amount, bool isDigital)
        {
            // Without a selected item there is no starting index, so the call does nothing.
            if (itemSelected)
            {
                int originalIndex, index;
                originalIndex = index = selectionIndex;
                if (isDigital)
                {
                    // Digital input snaps to whole steps from the current index; for example, 2.6
                    // with amount 1 gives 3. Analog input adds to the fractional cursor, so small
                    // amounts need several calls to cross an index.
                    selectionY = selectionIndex + amount;
                }
                else
                {
                    selectionY += amount;
                }
                // Wraps once. This brings the value back into range only when the step is smaller
                // than the item count; for example, with 4 items, -0.5 becomes 3.5, which is index
                // 3.
                if (selectionY < 0)
                {
                    selectionY += menuItems.Count;
                }
                else if (selectionY >= menuItems.Count)
                {
                    selectionY -= menuItems.Count;
                }
                index = selectionIndex;
                // Steps by ±1 in the direction of amount until it reaches an enabled item or
                // returns to the start. amount is non-zero here, because the index changed. For
                // example, with item 2 disabled, moving +1 from 1 lands on 3.
                while (originalIndex != index && !menuItems[index].IsEnabled)
                {
                    selectionY += amount / Math.Abs(amount);
                    if (selectionY < 0)
                    {
                        selectionY += menuItems.Count;
                    }
                    else if (selectionY >= menuItems.Count)
                    {
                        selectionY -= menuItems.Count;
                    }
                    index = selectionIndex;
                }
                // Selection state changes and the sound plays only when the index actually moved.
                if (originalIndex != index)
                {
                    menuItems[originalIndex].DeSelect();
                    menuItems[index].Select();

                    AudioManager.Instance.SoundBank.PlayCue("Ricochet");
                }
            }
        }

        /// <summary>
        /// Forwards OK to the selected item and plays the click sound, but only when an enabled
        /// item exists.
        /// </summary>
        public virtual void OkPressed()
        {
            if (HasEnabledMenuItems)
            {
                menuItems[selectionIndex].OKPressed();
                AudioManager.Instance.SoundBank.PlayCue("MenuItemClick");
            }
        }

        public virtual void NextPressed()
        {
            if (HasEnabledMenuItems)
            {
                menuItems[selectionIndex].NextPressed();
            }
        }

        public virtual void PrevPressed()
        {
            if (HasEnabledMenuItems)
            {
                menuItems[selectionIndex].PrevPressed();
            }
        }

        /// <summary>
        /// Each subclass decides what Back and Start do and how it reacts to gaining or losing
        /// focus.
        /// </summary>
        public abstract void BackPressed();
        public abstract void StartPressed();
        public abstract void GainFocus();
        public abstract void LoseFocus();

        /// <summary>
        /// New items are only appended. Selection is handled by the next Update.
        /// </summary>
        public void AddMenuItem(GuiMenuItem newItem)
        {
            menuItems.Add(newItem);
        }

        public void RemoveMenuItem(GuiMenuItem item)
        {
            if (menuItems.Contains(item))
            {
                // Removing the selected item resets the cursor to 0, and Update then picks the
                // first enabled item. Removing an earlier item moves the cursor back by one so it
                // stays on the same item. For example, with index 3 selected, removing index 1
                // gives 2. Items not in the list are ignored.
                if (item.IsSelected)
                {
                    item.DeSelect();
                    itemSelected = false;
                    selectionY = 0;
                }
                else if (menuItems.IndexOf(item) < selectionIndex)
                {
                    selectionY--;
                }
                item.Dispose();
                menuItems.Remove(item);
            }
        }

        private void RearrangeBorders()
        {
            // Top and bottom borders span the background width, take their thickness from half the
            // texture height, and sit just outside the background edge (centre Y ±
            // background.ScaleY ± border.ScaleY).
            borderTop.ScaleX = background.ScaleX;
            borderTop.ScaleY = borderTop.Texture.Height / 2f;
            borderTop.RelativeX = background.RelativeX;
            borderTop.RelativeY = background.RelativeY + background.ScaleY + borderTop.ScaleY;

            borderBottom.ScaleX = background.ScaleX;
            borderBottom.ScaleY = borderBottom.Texture.Height / 2f;
            borderBottom.RelativeX = background.RelativeX;
            borderBottom.RelativeY = background.RelativeY - background.ScaleY - borderBottom.ScaleY;

            // The side borders are rotated 90°, so their ScaleX follows the background's height
            // and their offset uses ScaleY along X.
            borderRight.ScaleX = background.ScaleY;
            borderRight.ScaleY = borderRight.Texture.Width / 2f;
            borderRight.RelativeX = background.RelativeX + background.ScaleX + borderRight.ScaleY;
            borderRight.RelativeY = background.RelativeY;

            borderLeft.ScaleX = background.ScaleY;
            borderLeft.ScaleY = borderLeft.Texture.Width / 2f;
            borderLeft.RelativeX = background.RelativeX - background.ScaleX - borderLeft.ScaleY;
            borderLeft.RelativeY = background.RelativeY;

            // Places the title 110 units below the top edge; for example, Height 600 gives
            // RelativeY 190.
            TextTitle.RelativeY = Height / 2 - 110;
        }

        private void ColorizeBorders(Color color)
        {
            // Converts the color's bytes to the 0 to 1 range and applies the same tint to all four
            // borders. The background is tinted separately in the constructor.
            float r = color.R / 255f;
            float g = color.G / 255f;
            float b = color.B / 255f;

            borderTop.Red = r;
            borderTop.Green = g;
            borderTop.Blue = b;

            borderBottom.Red = r;
            borderBottom.Green = g;
            borderBottom.Blue = b;

            borderRight.Red = r;
            borderRight.Green = g;
            borderRight.Blue = b;

            borderLeft.Red = r;
            borderLeft.Green = g;
            borderLeft.Blue = b;
        }
    }
}
