/*
 * Static helpers: 2D rotation of vectors, random colors, clock-style time strings, an any-input
 * check across the keyboard and four gamepads, a center-weighted random float, and a routine that
 * turns a kill event into a record in a battle data aggregate. Each method stands alone and keeps
 * no state, and the random ones draw from FlatRedBall's shared Random.
 */
using System;
using System.Text;
using FlatRedBall;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using K2K_PrinoRo.Entities;

namespace K2K_PrinoRo.Others
{
    public static class Helper
    {
        #region Methods

        /// <summary>
        /// Extension method that applies the standard rotation matrix. Positive radians turn
        /// counterclockwise in a y-up frame, so (1, 0) rotated by π/2 gives about (0, 1).
        /// </summary>
        public static Vector2 RotateVector2(this Vector2 vec, float radians)
        {
            float cos = (float)System.Math.Cos(radians);
            float sin = (float)System.Math.Sin(radians);

            return new Vector2(vec.X * cos - vec.Y * sin, vec.X * sin + vec.Y * cos);
        }

        /// <summary>
        /// The same rotation about the Z axis, with Z passed through unchanged.
        /// </summary>
        public static Vector3 RotateVector3(Vector3 vec, float radians)
        {
            float cos = (float)System.Math.Cos(radians);
            float sin = (float)System.Math.Sin(radians);

            return new Vector3(vec.X * cos - vec.Y * sin, vec.X * sin + vec.Y * cos, vec.Z);
        }

        /// <summary>
        /// Returns a random RGB color. If provided color type 1, its eliminates one random color phase (like magenta)
        /// </summary>
        public static Color GetRandomColor(int colorType)
        {
            Color color;

            switch (colorType)
            {
                case 1:
                    color = new Color(FlatRedBallServices.Random.Next(256), FlatRedBallServices.Random.Next(256), FlatRedBallServices.Random.Next(256));
                    // Zeroes the channel that is strictly lowest. If two channels share the lowest
                    // value, as in (40, 40, 200), no condition matches and the color is left as
                    // drawn.
                    if (color.R < color.G && color.R < color.B) { color.R = 0; } // Red is darkest color
                    else if (color.G < color.R && color.G < color.B) { color.G = 0; } // Green is darkest color
                    else if (color.B < color.R && color.B < color.G) { color.B = 0; } // Blue is darkest color
                    break;
                case 2:
                    // Each channel is drawn from 0–127, giving a color at most about half as
                    // bright.
                    color = new Color(FlatRedBallServices.Random.Next(128), FlatRedBallServices.Random.Next(128), FlatRedBallServices.Random.Next(128));
                    break;
                default:
                    color = new Color(FlatRedBallServices.Random.Next(256), FlatRedBallServices.Random.Next(256), FlatRedBallServices.Random.Next(256));
                    break;
            }

            return color;
        }

        /// <summary>
        /// Converts a time in seconds to a string display of minutes and seconds in format "00:00" (seconds can also contain centiseconds)
        /// </summary>
        public static string ConvertTimeToString(double dTime, bool showCentiSeconds)
        {
            StringBuilder strBuilder = new StringBuilder();

            // Get minutes and seconds part
            strBuilder.Append(System.Math.Floor(dTime / 60).ToString("00"));
            strBuilder.Append(":");

            if (!showCentiSeconds)
            {
                // Minutes are neither capped at 59 nor wrapped: 6000 seconds gives 100:00.
                strBuilder.Append(System.Math.Floor(dTime % 60).ToString("00"));
            }
            else
            {
                // Get seconds and centiseconds part
                strBuilder.Append(System.Math.Floor(dTime % 60).ToString("00"));
                strBuilder.Append(".");
                // Centiseconds come from the fractional part, so 125.5 seconds gives 02:05.50.
                strBuilder.Append(System.Math.Floor((dTime * 100) % 100).ToString("00"));
            }

            return strBuilder.ToString();
        }

        public static bool AnyKeyOrButtonPressed()
        {
            Keys[] keys = Microsoft.Xna.Framework.Input.Keyboard.GetState().GetPressedKeys();
            // A single reported key of Keys.None counts as no key.
            if (keys.Length > 1 || (keys.Length == 1 && keys[0] != Keys.None)) { return true; }
            
            // Gamepads 0 to 3 are polled through FlatRedBall's InputManager.
            for (int a = 0; a < 4; a++)
            {
                if (InputManager.Xbox360GamePads[a].AnyButtonPushed())
                {
                    return true;
                }
            }

            return false;
        }

        #region APPSTORE Methods

        public static bool IsTrialMode()
        {
            // Always returns false.
            return false;
        }

        /// <summary>
        /// Returns a random float value - where the highest probabilety is at dead center of the range and even lower probability at edges of the range
        /// </summary>
        public static float RandomNormalDistributed(float fMin, float fMax)
        {
            // Sum of three uniform draws, each over a third of the range, so results fall in
            // [fMin, fMax) and cluster near the middle. For 0 to 3, each draw adds up to 1 and the
            // sum peaks around 1.5.
            float fThirdOfRange = (fMax - fMin) / 3;
            return fMin + (float)FlatRedBallServices.Random.NextDouble() * fThirdOfRange +
                          (float)FlatRedBallServices.Random.NextDouble() * fThirdOfRange +
                          (float)FlatRedBallServices.Random.NextDouble() * fThirdOfRange;
        }

        /// <summary>
        /// Records one kill. The killed actor must be a PlayerCharacter, recorded by player number,
        /// or a FloatingMonster, recorded as -1. Any other type, or a killer of any other type,
        /// returns without adding anything. Times are stored as rounded milliseconds and positions
        /// as rounded integers.
        /// </summary>
        public static void AddKillToBattleDataModel(Killerdata.Domain.Entities.BattleDataAggregate battleDataAggregate, IActor killedActor, IActor killerActor, IDamager damager, float timeSinceBattleStart)
        {
            int killed;
            string killedWeapon;
            int killedTimeLived;

            if (killedActor is PlayerCharacter)
            {
                PlayerCharacter killedPlayerCharacter = (PlayerCharacter)killedActor;

                killed = killedPlayerCharacter.Player.PlayerNumber;
                killedWeapon = killedPlayerCharacter.WeaponManager.Weapon.WeaponType.ToString();
                killedTimeLived = (int)System.Math.Round(1000 * (killedPlayerCharacter.TimeAlive));
            }
            else if (killedActor is K2K_PrinoRo.Entities.Monsters.FloatingMonster)
            {
                K2K_PrinoRo.Entities.Monsters.FloatingMonster killedMonster = (K2K_PrinoRo.Entities.Monsters.FloatingMonster)killedActor;

                killed = -1;
                killedWeapon = killedMonster.WeaponType.ToString();
                killedTimeLived = (int)System.Math.Round(1000 * (killedMonster.TimeAlive));
            }
            else
            {
                return;
            }

            int killedX = (int)System.Math.Round(killedActor.Entity.X);
            int killedY = (int)System.Math.Round(killedActor.Entity.Y);

            int killer;
            int killerX;
            int killerY;
            string killerWeapon;

            // When there is a killer, damager must be set: the weapon and the killer position come
            // from it, using where its owner stood when it fired rather than where the killer is
            // now.
            if (killerActor != null)
            {
                if (killerActor is PlayerCharacter)
                {
                    PlayerCharacter killerPlayerCharacter = (PlayerCharacter)killerActor;

                    killer = killerPlayerCharacter.Player.PlayerNumber;
                }
                else if (killerActor is K2K_PrinoRo.Entities.Monsters.FloatingMonster)
                {
                    killer = -1;
                }
                else
                {
                    return;
                }

                killerWeapon = damager.WeaponType.ToString();
                killerX = (int)System.Math.Round(damager.OwnerPositionWhenFired.X);
                killerY = (int)System.Math.Round(damager.OwnerPositionWhenFired.Y);
            }
            else
            {
                // With no killer actor the kill counts as a self kill, and the killer fields copy
                // the killed actor's number, position and weapon.
                killer = killed;
                killerX = killedX;
                killerY = killedY;
                killerWeapon = killedWeapon;
            }

            battleDataAggregate.Kills.Add(new Killerdata.Domain.Entities.Kill()
            {
                Killer = killer,
                Killed = killed,
                KillerWeapon = killerWeapon,
                KilledWeapon = killedWeapon,
                KillerX = killerX,
                KillerY = killerY,
                KilledX = killedX,
                KilledY = killedY,
                KilledTimeLived = killedTimeLived,
                TimeSinceBattleStart = (int)System.Math.Round(1000 * timeSinceBattleStart)
            });
        }
        #endregion //APPSTORE Methods

        #endregion //Methods
    }
}
