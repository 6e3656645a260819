/*
 * A single menu entry made of a title text and a description text, both attached to a parent
 * window. The description sits 350 units right of the title and is shown only while the item is
 * selected or when ShowDescriptionWhenNotSelected is set. Selection and enabled state are shown
 * only through the title colour: white when neutral, red when selected, dark grey when disabled.
 * OK, next and previous presses are passed on to optional callbacks. Dispose removes both texts
 * from the TextManager.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Others;
using System;
using FlatRedBall.Input;

namespace K2K_PrinoRo.Gui
{
    public class GuiMenuItem : IDisposable
    {
        public const float StandardItemHeight = 55;
        private const float DescriptionXDistance = 350;

        private readonly Color ColorNeutral = Color.White;
        private readonly Color ColorSelected = Color.Red;
        private readonly Color ColorDisabled = new Color(0.2f, 0.2f, 0.2f);
        private readonly Color ColorDescription = new Color(0.3f, 0.3f, 0.3f);

        private bool isEnabled;
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                // Acts only when the value changes. The constructor's IsEnabled = true is
                // therefore what first colours the title white, since the field starts false.
                if(isEnabled != value) {
                    isEnabled = value;
                    // Clears selection before recolouring, so the enabled or disabled colour
                    // replaces any selected red.
                    DeSelect();

                    var newColor = isEnabled ? ColorNeutral : ColorDisabled;
                    // Colour bytes are converted to the 0..1 channel values Text uses; 0.2f stored
                    // as a byte is 51, read back as 0.2.
                    this.TextTitle.Red = newColor.R / 255f;
                    this.TextTitle.Green = newColor.G / 255f;
                    this.TextTitle.Blue = newColor.B / 255f;
                }
            }
        }

        public bool IsSelected { get; private set; }
        public bool ShowDescriptionWhenNotSelected { get; set; }

        public Text TextTitle { get; private set; }
        public Text TextDescription { get; private set; }

        public delegate void GuiItemDelegate(GuiMenuItem item);
        GuiItemDelegate onOkPressed;
        GuiItemDelegate onNextPressed;
        GuiItemDelegate onPrevPressed;

        public GuiMenuItem(GuiWindow parentWindow, string title, string description, Vector2 position, 
                            GuiItemDelegate onOkPressed, GuiItemDelegate onNextPressed = null, GuiItemDelegate onPrevPressed = null)
        {
            TextTitle = TextManager.AddText(title, ContentCentre.fntMenuItem);
            this.TextTitle.AttachTo(parentWindow, false);
            // The Z offset of 0.1 is relative to the parent window.
            this.TextTitle.RelativePosition = new Vector3(position, 0.1f);
            this.TextTitle.HorizontalAlignment = HorizontalAlignment.Left;
            this.TextTitle.VerticalAlignment = VerticalAlignment.Bottom;
            this.TextTitle.ColorOperation = ColorOperation.Texture;
            // Glyph scale and spacing are 24, with line spacing at 1.5 times that (36); the
            // description follows the same ratio with 18 and 27.
            this.TextTitle.Scale = this.TextTitle.Spacing = 24;
            this.TextTitle.NewLineDistance = 36;

            TextDescription = TextManager.AddText(description, ContentCentre.fntMenuItemDescription);
            this.TextDescription.AttachTo(parentWindow, false);
            // Description is level with the title and 350 units to its right.
            this.TextDescription.RelativePosition = new Vector3(this.TextTitle.RelativeX + DescriptionXDistance, 
                                                                this.TextTitle.RelativeY, this.TextTitle.RelativeZ);
            this.TextDescription.HorizontalAlignment = HorizontalAlignment.Left;
            this.TextDescription.VerticalAlignment = VerticalAlignment.Bottom;
            this.TextDescription.ColorOperation = ColorOperation.Texture;
            this.TextDescription.Red = ColorDescription.R / 255f;
            this.TextDescription.Green = ColorDescription.G / 255f;
            this.TextDescription.Blue = ColorDescription.B / 255f;
            this.TextDescription.Scale = this.TextDescription.Spacing = 18;
            this.TextDescription.NewLineDistance = 27;

            this.onOkPressed = onOkPressed;
            this.onNextPressed = onNextPressed;
            this.onPrevPressed = onPrevPressed;
            // Must follow creation of TextTitle, because the setter writes the title's colour.
            IsEnabled = true;
            IsSelected = false;
            ShowDescriptionWhenNotSelected = false;
        }

        /// <summary>
        /// Both texts are removed, so the item must not be updated or shown again afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            TextManager.RemoveText(TextTitle);
            TextManager.RemoveText(TextDescription);
        }

        public virtual void Update()
        {
            // Recomputed every Update, so visibility follows selection with up to one frame of
            // delay.
            TextDescription.Visible = IsSelected || ShowDescriptionWhenNotSelected;
        }

        public virtual void OKPressed()
        {
            // Every callback may be null, including OK; an unset one makes the press do nothing.
            if(onOkPressed != null) {
                onOkPressed(this);
            }
        }

        public virtual void NextPressed()
        {
            if(onNextPressed != null) {
                onNextPressed(this);
            }
        }

        public virtual void PrevPressed()
        {
            if(onPrevPressed != null) {
                onPrevPressed(this);
            }
        }

        public virtual void Select()
        {
            // Does nothing if the item is already selected; it does not check IsEnabled.
            if(IsSelected == false) {
                TextTitle.Red = ColorSelected.R / 255f;
                TextTitle.Green = ColorSelected.G / 255f;
                TextTitle.Blue = ColorSelected.B / 255f;

                IsSelected = true;
            }
        }

        public virtual void DeSelect()
        {
            // Only a selected item is recoloured, so calling this on an unselected item keeps its
            // disabled colour.
            if(IsSelected == true) {
                TextTitle.Red = ColorNeutral.R / 255f;
                TextTitle.Green = ColorNeutral.G / 255f;
                TextTitle.Blue = ColorNeutral.B / 255f;

                IsSelected = false;
            }
        }
    }
}
