using FlatRedBall;
using FlatRedBall.Graphics;
using K2K_PrinoRo.Others;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Entities
{
    public class InfoText
    {
        /// <summary>
        /// Cycle: Disabled, then Moving (rising), then Showing (held still), then back to Disabled
        /// and hidden.
        /// </summary>
        private enum States
        {
            Disabled,
            Moving,
            Showing
        }

        private const float z = 20; // distance from the parent
        private const float moveDistance = 30;
        private const float moveSpeed = 200; // relative speed
        private const float timeVisibleAfterMove = 2; // time in seconds

        private Text text;
        private States state;
        private float startRelativeY;
        private float timeInCurrentState;

        private string lastKey;
        private int lastValue;

        public InfoText(PositionedObject parent, Vector3 relativePosition)
        {
            text = TextManager.AddText("", ContentCentre.fntInfoText);
            text.Scale = 9;
            text.Spacing = text.Scale + 1; // add 1 px to the spacing, so the letters are not glued
            text.NewLineDistance = 14;
            text.HorizontalAlignment = HorizontalAlignment.Center;
            text.RelativePosition = relativePosition;
            text.RelativeZ = z;
            text.Visible = false;
            text.AttachTo(parent);

            startRelativeY = relativePosition.Y;

            lastKey = "";
            lastValue = 0;

            SwitchState(States.Disabled);
        }

        public void Destroy()
        {
			TextManager.RemoveText(text);
        }

        public void Update()
        {
            // Advanced before the switch, so each state's timer counts seconds since the last
            // SwitchState or reset.
            timeInCurrentState += TimeManager.SecondDifference;

            switch (state)
            {
                case States.Moving:
                    // determine when drawn
                    if (System.Math.Abs(text.RelativeY - startRelativeY) > moveDistance)
                    {
                        // The text overshoots within a frame, so it is snapped to exactly
                        // moveDistance (30) above its start.
                        text.RelativeY = startRelativeY + moveDistance;
                        text.RelativeYVelocity = 0;
                        SwitchState(States.Showing);
                    }
                    break;

                case States.Showing:
                    // The hold lasts 2 seconds after reaching the top. A new ShowText during
                    // Showing restarts it.
                    if (timeInCurrentState > timeVisibleAfterMove)
                    {
                        text.Visible = false;
                        SwitchState(States.Disabled);
                    }
                    break;
            }
        }

        /// <summary>
        /// Repeats of the same key add up while the text is still up. For example, "Ammo" 5 then
        /// "Ammo" 3 shows "Ammo +8". Once Disabled, counting restarts from the given value.
        /// </summary>
        public void ShowText(string key, int value, Color color)
        {
            // update text value, if key is the same as before and data source unchanged
            if (state != States.Disabled && lastKey == key)
            {
                value += lastValue;
            }
            lastKey = key;
            lastValue = value;

            // show as +value
            ShowText(string.Format("{0} +{1}", key, value), color);
        }

        public void ShowText(string text, Color color)
        {
            // Colour channels become 0 to 1 floats for SetColor.
            Vector3 col = color.ToVector3();
            this.text.SetColor(col.X, col.Y, col.Z);
            this.text.DisplayText = text;

            StartOrContinueSequence();
        }

        private void StartOrContinueSequence()
        {
            switch (state)
            {
                case States.Disabled:
                    // Each new sequence starts from the original offset, not from where the last
                    // one ended.
                    text.RelativeY = startRelativeY;
                    text.Visible = true;
                    text.RelativeYVelocity = +moveSpeed;
                    SwitchState(States.Moving);
                    break;

                // Only the text and colour change here. The rise keeps its current position and
                // speed.
                case States.Moving:
                    // nothing to update
                    break;

                case States.Showing:
                    // reset timeVisibleAfterMove timer
                    timeInCurrentState = 0;
                    break;
            }
        }

        private void SwitchState(States newState)
        {
            state = newState;
            timeInCurrentState = 0;
        }
    }
}
