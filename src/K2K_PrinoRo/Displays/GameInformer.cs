/*
 * Shows a two-line banner of a large and a small text, each with a darker shadow copy attached
 * just below and behind it. ActivateText sets the strings and starts a countdown. Update counts it
 * down, and when it passes zero ShowText pops both texts up at an enlarged scale and plays a sound
 * cue. Update then shrinks them back to their resting scale and hides all four texts once the
 * display time is over. The visibility of the large text doubles as the state flag for the
 * shrinking phase.
 */
#region Using Statements

#endregion //Using Statements

using Microsoft.Xna.Framework;

using FlatRedBall;
using FlatRedBall.Graphics;

using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Others;

namespace K2K_PrinoRo.Displays
{
    public class GameInformer
    {
        #region Fields

        /// <summary>
        /// Resting scale of the large text. ShowText starts it at 58 × 2.6 = 150.8, and shrinking
        /// at 500 per second brings it back down in about 0.19 s.
        /// </summary>
        private const float TextListTypeScaleDefault = 58f;
        /// <summary>
        /// Resting scale of the small text. Its scale is always derived from the large text's scale
        /// in the ratio 32/58, so at pop-up it is 83.2.
        /// </summary>
        private const float TextSmashedScaleDefault = 32f;
        private const float TextBigFactor = 2.6f;
        /// <summary>
        /// Shadows are drawn 3% larger than the text they sit under.
        /// </summary>
        private const float TextShadowSizeFactor = 1.03f;
        private const float TextScaleVelocity = 500;
        /// <summary>
        /// Seconds after ShowText before all texts are hidden, with the shrink time included.
        /// </summary>
        private const float TextActivatedDuration = 2.5f;

        private readonly Color ListTypeColor = new Color(1f, 0.6f, 0f);
        private readonly Color ShadowColor = new Color(0.15f, 0.15f, 0f);

        ScrGame scrGame;
        Text textListType;
        Text textListTypeShadow;
        Text textSmashed;
        Text textSmashedShadow;
        float timeSinceTextActivated;
        /// <summary>
        /// Countdown in seconds to the pop-up; any value of zero or less means no pop-up is
        /// pending.
        /// </summary>
        float timeUntilShowText;

        #endregion //Fields

        #region Initialization

        public GameInformer(ScrGame scrGame)
        {
            this.scrGame = scrGame;

            // Create the texts for the first list item 
            textListType = TextManager.AddText("", ContentCentre.fntHighscoreInformer);
            textListType.Y = -28;
            textListType.Z = 24;
            textListType.NewLineDistance = 87;
            textListType.HorizontalAlignment = HorizontalAlignment.Right;
            textListType.ColorOperation = ColorOperation.ColorTextureAlpha;
            // Color channels are bytes, so dividing by 255 turns the orange back into the 0–1
            // range that SetColor takes.
            textListType.SetColor(ListTypeColor.R / 255f, ListTypeColor.G / 255f, ListTypeColor.B / 255f);

            textListTypeShadow = TextManager.AddText(textListType.DisplayText, textListType.Font);
            textListTypeShadow.AttachTo(textListType, false);
            // Relative to its parent the shadow sits 3 units lower and slightly behind, which
            // gives the drop-shadow look; the attachment also makes it follow the parent's
            // position.
            textListTypeShadow.RelativePosition = new Vector3(0, -3, -0.1f);
            textListTypeShadow.NewLineDistance = textListType.NewLineDistance;
            textListTypeShadow.HorizontalAlignment = textListType.HorizontalAlignment;
            textListTypeShadow.ColorOperation = ColorOperation.ColorTextureAlpha;
            textListTypeShadow.SetColor(ShadowColor.R / 255f, ShadowColor.G / 255f, ShadowColor.B / 255f);
            textListTypeShadow.Visible = textListType.Visible;

            // Create the text for the small text
            textSmashed = TextManager.AddText("", ContentCentre.fntHighscoreInformerSmall);
            textSmashed.Y = 28;
            textSmashed.Z = 24;
            textSmashed.NewLineDistance = 48;
            textSmashed.HorizontalAlignment = HorizontalAlignment.Right;
            textSmashed.ColorOperation = ColorOperation.ColorTextureAlpha;
            textSmashed.SetColor(ListTypeColor.R / 255f, ListTypeColor.G / 255f, ListTypeColor.B / 255f);
            textSmashed.Visible = false;

            textSmashedShadow = TextManager.AddText(textSmashed.DisplayText, textSmashed.Font);
            textSmashedShadow.AttachTo(textSmashed, false);
            textSmashedShadow.RelativePosition = new Vector3(0, -3, -0.1f);
            textSmashedShadow.NewLineDistance = textSmashed.NewLineDistance;
            textSmashedShadow.HorizontalAlignment = textSmashed.HorizontalAlignment;
            textSmashedShadow.ColorOperation = ColorOperation.ColorTextureAlpha;
            textSmashedShadow.SetColor(ShadowColor.R / 255f, ShadowColor.G / 255f, ShadowColor.B / 255f);
            textSmashedShadow.Visible = textSmashed.Visible;

            // Starts with no pop-up pending.
            timeUntilShowText = -1;
        }

        /// <summary>
        /// Removes all four texts from the text manager; call this once when the banner is no
        /// longer used.
        /// </summary>
        public void Destroy()
        {
            TextManager.RemoveText(textListType);
            TextManager.RemoveText(textListTypeShadow);
            TextManager.RemoveText(textSmashed);
            TextManager.RemoveText(textSmashedShadow);
        }

        #endregion //Initialization

        #region Public Methods

        public void Update()
        {
            // Check if the text has to be expanded
            if (timeUntilShowText > 0)
            {
                timeUntilShowText -= TimeManager.SecondDifference;
                // Crossing below zero fires ShowText once, after which the countdown is parked at
                // -1.
                if (timeUntilShowText < 0)
                {
                    ShowText();

                    timeUntilShowText = -1;
                }
            }
            else if (textListType.Visible)
            {
                // Time to show the texts small again?
                timeSinceTextActivated += TimeManager.SecondDifference;
                if (timeSinceTextActivated > TextActivatedDuration)
                {
                    // Hiding the large text ends the shrink phase, because this branch only runs
                    // while that text is visible.
                    textListType.Visible = textListTypeShadow.Visible = false;
                    textSmashed.Visible = textSmashedShadow.Visible = false;
                    return;
                }

                // Shrink the texts
                textListType.Scale = textListType.Spacing =
                    System.Math.Max(textListType.Scale - TextScaleVelocity * TimeManager.SecondDifference, TextListTypeScaleDefault);
                // The large text has just shrunk by 500 units per second, clamped at its resting
                // scale. Its shadow and the small pair are recomputed from it so all four stay in
                // proportion.
                textListTypeShadow.Scale = textListTypeShadow.Spacing = textListType.Scale * TextShadowSizeFactor;

                textSmashed.Scale = textSmashed.Spacing = textListType.Scale * (TextSmashedScaleDefault / TextListTypeScaleDefault);
                textSmashedShadow.Scale = textSmashedShadow.Spacing = textSmashed.Scale * TextShadowSizeFactor;
            }
        }

        /// <summary>
        /// Sets the strings for both lines and their shadows and schedules the pop-up after delay
        /// seconds. A delay of zero or less never reaches ShowText. A call made while a banner is
        /// showing pauses that banner's shrinking and timeout until the new pop-up fires.
        /// </summary>
        public void ActivateText(string textSmall, string textBig, float delay)
        {
            textListType.DisplayText = textBig;
            textListTypeShadow.DisplayText = textListType.DisplayText;

            textSmashed.DisplayText = textSmall;
            textSmashedShadow.DisplayText = textSmashed.DisplayText;

            timeUntilShowText = delay;
        }

        #endregion //Public Methods

        #region Private Methods

        private void ShowText()
        {
            // Spacing is set together with Scale so the letter spacing grows with the glyph size.
            textListType.Scale = textListType.Spacing = TextListTypeScaleDefault * TextBigFactor;
            textListType.Visible = true;
            textListTypeShadow.Scale = textListTypeShadow.Spacing = textListType.Scale * TextShadowSizeFactor;
            textListTypeShadow.Visible = textListType.Visible;

            textSmashed.Scale = textSmashed.Spacing = textListType.Scale * (TextSmashedScaleDefault / TextListTypeScaleDefault);
            textSmashed.Visible = true;
            textSmashedShadow.Scale = textSmashedShadow.Spacing = textSmashed.Scale * TextShadowSizeFactor;
            textSmashedShadow.Visible = textSmashed.Visible;

            // Restarts the display timeout that Update checks.
            timeSinceTextActivated = 0;

            // Play a noise!
            AudioManager.Instance.SoundBank.PlayCue("NewHighscore");
        }

        #endregion //Private Methods
    }
}
