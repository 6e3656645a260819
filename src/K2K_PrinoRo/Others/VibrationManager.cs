/*
 * A lazily created singleton that times gamepad vibration. vibrationDurations holds the remaining
 * seconds for each pad index, with -1 meaning idle. SetVibration starts the motors and records a
 * duration; Update counts down each frame by elapsed game time and stops the motors when time runs
 * out or the pad is gone. StopAllVibration stops every pad at once. Vibrations end only if Update
 * is called each frame.
 */
using System;
using System.Linq;
using FlatRedBall.Input;
using FlatRedBall;

namespace K2K_PrinoRo.Others
{
    public class VibrationManager
    {
        private static VibrationManager instance;

        private double[] vibrationDurations;

        public static VibrationManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new VibrationManager();
                }

                return instance;
            }
        }

        private VibrationManager()
        {
            // There are four slots; pads at higher indexes are never vibrated.
            vibrationDurations = new double[] { -1, -1, -1, -1 };
        }

        public void Update()
        {
            // Taking the smaller length keeps the loop within both arrays.
            int cnt = Math.Min(vibrationDurations.Length, InputManager.Xbox360GamePads.Length);

            for (int i = 0; i < cnt; i++)
            {
                // A countdown that has dropped below zero but is still above -1 stays active here,
                // so the next check can stop it.
                if (vibrationDurations[i] > -1)
                {
                    vibrationDurations[i] -= TimeManager.LastUpdateGameTime.ElapsedGameTime.TotalSeconds;

                    var p = InputManager.Xbox360GamePads[i];

                    if (vibrationDurations[i] < 0 || p == null || !p.IsConnected)
                    {
                        if (p != null && p.IsConnected)
                        {
                            // The slot is marked idle only if the stop call succeeds; a failed
                            // stop is retried on the next Update.
                            if (p.SetVibration(0, 0))
                            {
                                vibrationDurations[i] = -1;
                            }
                        }
                        else
                        {
                            // A null or disconnected pad is marked idle without a stop call.
                            vibrationDurations[i] = -1;
                        }
                    }
                }
            }
        }

        public void SetVibration(int index, float leftMotor, float rightMotor, double duration, bool overRule)
        {
            if (index >= 0 && index < vibrationDurations.Length && index < InputManager.Xbox360GamePads.Length && InputManager.Xbox360GamePads[index] != null && InputManager.Xbox360GamePads[index].IsConnected)
            {
                // A request is ignored while another is running unless overRule is set, in which
                // case it replaces the remaining time. For example, 0.2 s left plus an overRule
                // request for 1.0 becomes 1.0.
                if (vibrationDurations[index] == -1 || overRule)
                {
                    // The duration is recorded only if the pad accepted the new motor values.
                    if (InputManager.Xbox360GamePads[index].SetVibration(leftMotor, rightMotor))
                    {
                        vibrationDurations[index] = duration;
                    }
                }
            }
        }

        public void StopAllVibration()
        {
            int cnt = Math.Min(vibrationDurations.Length, InputManager.Xbox360GamePads.Length);

            for (int i = 0; i < cnt; i++)
            {
                var p = InputManager.Xbox360GamePads[i];

                if (p != null && p.IsConnected)
                {
                    if (p.SetVibration(0, 0))
                    {
                        vibrationDurations[i] = -1;
                    }
                }

                // Every slot is reset to idle whether or not its stop call succeeded.
                vibrationDurations[i] = -1;
            }
        }
    }
}
