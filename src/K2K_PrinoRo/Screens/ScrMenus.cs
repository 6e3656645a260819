/*
 * Menu screen driven by an elevator-style camera. Initialize registers every GUI input source and
 * a main menu with the game's GuiManager, then places the camera at CameraY moving toward target
 * 0. Each Activity advances a spring-damper on camera Y, clamped to MenusElevatorSpeed, and rings
 * a bell once as it slows. StartGame and QuitGame retarget the camera, set the Y at which their
 * action fires and store that action, which Activity runs once the camera passes within 10 units
 * of CameraY.
 */
using System;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Input;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Gui;
using K2K_PrinoRo.Others;
using Microsoft.Xna.Framework;
using Color=Microsoft.Xna.Framework.Color;

namespace K2K_PrinoRo.Screens
{
    public class ScrMenus : Kill2KillScreen
    {
        /// <summary>
        /// Static, so its value survives across instances. It is both the starting camera Y on
        /// Initialize and the trigger height for pending actions. StartGame and QuitGame overwrite
        /// it, so a later Initialize starts from -750 or 750.
        /// </summary>
        public static int CameraY = 700;

        private enum Actions
        {
            Wait,
            StartNewGame,
            Quit
        }

        const float Stiffness = 500.0f; // higher = bounce back to normal position faster
        const float Mass = 150.0f; // basically acceleration

        /// <summary>
        /// With these constants, critical damping is 2 * sqrt(500 * 150) ≈ 548, so a damping of 500
        /// lets the camera overshoot slightly.
        /// </summary>
        const float Damping = 500.0f; // if < 2 * sqrt(stiffness * mass) it will bounce. Higher damping will stop the bouncing

        Actions nextAction = Actions.Wait;

        private float elevatorTarget; // position we want to get to
        private float elevatorVelocity;
        /// <summary>
        /// Reset only in Initialize, so the bell rings at most once per Initialize.
        /// </summary>
        private bool playedBellSound;

        public ScrMenus()
            : base("MenusScreenContentManager", FlatRedBallServices.Game as Kill2KillGame)
        {
        }

        public override void Initialize(bool addToManagers)
        {
            base.Initialize(addToManagers);

            nextAction = Actions.Wait;

            // Every Initialize adds the full set of input sources again.
            Kill2KillGame.GuiManager.AddInputSources(
                Gui.GuiInput.GuiInputSourceFactory.CreateAllPossibleInputSources());

            GuiWindow mainMenu = new MainMenu(Kill2KillGame.GuiManager, this);
            Kill2KillGame.GuiManager.AddWindow(mainMenu);

            // make it bounce into position
            elevatorTarget = elevatorVelocity = 0;
            SpriteManager.Camera.Y = CameraY;
            // The camera starts at full speed toward the target. With CameraY 700 and target 0,
            // the difference is -700, so the velocity becomes -MenusElevatorSpeed.
            if (elevatorTarget - SpriteManager.Camera.Y < 0)
            {
                elevatorVelocity = -Info.MenusElevatorSpeed;
            }
            else if (elevatorTarget - SpriteManager.Camera.Y > 0)
            {
                elevatorVelocity = Info.MenusElevatorSpeed;
            }
            playedBellSound = false;
        }

        public override void Activity(bool firstTimeCalled)
        {
            base.Activity(firstTimeCalled);
            // elevator PD controller
            float displacement = elevatorTarget - SpriteManager.Camera.Y;
            // Force is k·x - c·v. For example, a displacement of 100 at rest gives 50000, which
            // divided by a mass of 150 is about 333 units/s².
            float force = Stiffness * displacement - Damping * elevatorVelocity;
            float acceleration = force / Mass;
            elevatorVelocity += acceleration * TimeManager.SecondDifference;
            elevatorVelocity = MathHelper.Clamp(elevatorVelocity, -Info.MenusElevatorSpeed, Info.MenusElevatorSpeed);
            SpriteManager.Camera.Y += elevatorVelocity * TimeManager.SecondDifference;

            // play bell sound when elevator stops
            if (Math.Abs(0 - elevatorVelocity) < 100.0f && !playedBellSound)
            {
                AudioManager.Instance.SoundBank.PlayCue("ElevatorBell");
                playedBellSound = true;
            }

            // Start/Exit game actions
            if (Math.Abs(SpriteManager.Camera.Y - CameraY) < 10.0f)
            {
                switch (nextAction)
                {
                    case Actions.StartNewGame:
                        // The camera is reset to 0 before the game starts.
                        SpriteManager.Camera.Y = 0f;
                        Kill2KillGame.GuiManager.RemoveAllWindows();
                        Kill2KillGame.StartGame();
                        // Returning to Wait keeps the action from repeating on the next frame
                        // while the camera is still in range.
                        nextAction = Actions.Wait;
                        break;
                    case Actions.Quit:
                        Kill2KillGame.ExitKill2Kill();
                        nextAction = Actions.Wait;
                        break;
                }
            }
        }

        protected override void PlayerJoined(Player player)
        {

        }

        protected override void PlayerLeft(Player player)
        {

        }

        /// <summary>
        /// Sends the camera down, sets the trigger point at -750 and clears ShouldUpdateGui while
        /// the elevator moves.
        /// </summary>
        public void StartGame()
        {
            elevatorTarget = -2000;
            CameraY = -750;
            nextAction = Actions.StartNewGame;
            ShouldUpdateGui = false;
        }

        /// <summary>
        /// Sends the camera up and sets the quit trigger at 750.
        /// </summary>
        public void QuitGame()
        {
            elevatorTarget = 2000;
            CameraY = 750;
            nextAction = Actions.Quit;
            ShouldUpdateGui = false;
        }
    }
}
