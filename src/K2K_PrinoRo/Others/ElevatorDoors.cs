using System;
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Others
{
    /// <summary>
    /// Two sliding panels, each 640 wide (ScaleX 320). Closed at ±320 they meet at x = 0. Open at
    /// ±960 they clear -640..640.
    /// </summary>
    public class ElevatorDoors
    {
        public enum DoorStates
        {
            Done,
            Opening,
            Closing
        }

        public DoorStates State { get; private set; }

        private const int DefaultDoorsZ = 30;

        private Action callWhenDone;

        private Sprite slideDoorLeft;
        private Sprite slideDoorRight;
        private float doorsZ;

        public ElevatorDoors(bool doorsAreOpen, float doorsZ = DefaultDoorsZ)
        {
            // setup sprites for sliding doors
            slideDoorLeft = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            slideDoorLeft.PixelSize = 0.5f;
            slideDoorLeft.ScaleX = 320;
            slideDoorLeft.ScaleY = 360;

            slideDoorRight = SpriteManager.AddSprite(ContentCentre.texSinglePixel);
            slideDoorRight.PixelSize = 0.5f;
            slideDoorRight.ScaleX = 320;
            slideDoorRight.ScaleY = 360;
            // Set before SetDoorsOpen and SetDoorsClosed, which read it.
            this.doorsZ = doorsZ;

            // set initial state
            if (doorsAreOpen)
                SetDoorsOpen();
            else
                SetDoorsClosed();

            // status
            State = DoorStates.Done;
        }

        public void Destroy()
        {
            SpriteManager.RemoveSprite(slideDoorLeft);
            SpriteManager.RemoveSprite(slideDoorRight);
        }

        public void Update()
        {
            // Arrival is detected by the left panel reaching or passing its target. Both panels
            // are then snapped to exact positions, and the right panel mirrors the left.
            if (State == DoorStates.Closing && slideDoorLeft.X >= -320)
            {
                slideDoorLeft.X = -320;
                slideDoorRight.X = 320;
                slideDoorLeft.XVelocity = slideDoorRight.XVelocity = 0;

                // State becomes Done before the callback so the callback can start another move.
                // Once Done, neither branch fires again.
                State = DoorStates.Done;
                if (callWhenDone != null)
                {
                    callWhenDone();
                }
            }

            if (State == DoorStates.Opening && slideDoorLeft.X <= -960)
            {
                slideDoorLeft.X = -960;
                slideDoorRight.X = 960;
                slideDoorLeft.XVelocity = slideDoorRight.XVelocity = 0;

                State = DoorStates.Done;
                if (callWhenDone != null)
                {
                    callWhenDone();
                }
            }
        }

        public void OpenDoors(bool reset, Action callWhenDone = null)
        {
            // With reset the panels first snap to the opposite end. Without it they move from
            // wherever they are.
            if (reset)
                SetDoorsClosed();

            slideDoorLeft.XVelocity = -Info.MenusSlidingDoorsSpeed;
            slideDoorRight.XVelocity = +Info.MenusSlidingDoorsSpeed;
            State = DoorStates.Opening;

            AudioManager.Instance.SoundBank.PlayCue("ElevatorDoorsOpen");

            // A new move replaces the callback of any unfinished move, which then never fires.
            this.callWhenDone = callWhenDone;
        }

        public void CloseDoors(bool reset, Action callWhenDone = null)
        {
            if (reset)
                SetDoorsOpen();

            slideDoorLeft.XVelocity = +Info.MenusSlidingDoorsSpeed;
            slideDoorRight.XVelocity = -Info.MenusSlidingDoorsSpeed;
            State = DoorStates.Closing;

            AudioManager.Instance.SoundBank.PlayCue("ElevatorDoorsClose");

            this.callWhenDone = callWhenDone;
        }

        private void SetDoorsOpen()
        {
            slideDoorLeft.Position = new Vector3(-960, 0, doorsZ);
            slideDoorRight.Position = new Vector3(+960, 0, doorsZ);
        }

        private void SetDoorsClosed()
        {
            slideDoorLeft.Position = new Vector3(-320, 0, doorsZ);
            slideDoorRight.Position = new Vector3(+320, 0, doorsZ);
        }
    }
}
