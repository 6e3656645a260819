/*
 * Runs an armed actor's current weapon. It holds fractional ammo and fires on held or pressed
 * input, depending on whether the weapon is automatic. It raises ammo warnings at half and at a
 * fifth of capacity. Every TargetCheckDelay seconds Update picks the nearest in-reach target with
 * a clear line to the carrier and reports changes through UpdatedTarget. It then aims at that
 * target in 45-degree steps, or along the carrier's facing. A limited weapon that runs dry is
 * replaced by RROD.
 */
using System;
using FlatRedBall;
using Microsoft.Xna.Framework;
using System.Linq;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Entities;

namespace K2K_PrinoRo.Weaponry
{
    public class WeaponManager
    {
        public delegate void UpdatedTargetDelegate(IActor target);
        private const float TargetCheckDelay = 0.1f;
        /// <summary>
        /// Targets are considered up to MaxReach times this factor, e.g. 600 for a reach of 500.
        /// </summary>
        private const float ReachSightFactor = 1.2f;

        public UpdatedTargetDelegate UpdatedTarget;

        /// <summary>
        /// ammoFloat truncated toward zero. An AmmoMax of 0 marks a weapon with unlimited ammo that
        /// never spends it.
        /// </summary>
        public int Ammo { get { return (int)ammoFloat; } }
        float ammoFloat;

        public float AimDirection { get; private set; }
        public bool AimingRight { get; private set; }

        public WeaponAbstract Weapon { get; private set; }

        public IArmedActor Carrier { get; private set; }

        public IActor Target { get; private set; }

        double timeSinceLastTargetCheck;
        CollisionShapeLine collisionLine;

        /// <summary>
        /// Highest warning already sent, so each level is reported only once per weapon.
        /// </summary>
        AmmoWarnings lastAmmoWarning;


        #region CTOR
        public WeaponManager(IArmedActor carrier, Weapons startingWeapon)
        {
            this.Carrier = carrier;

            this.collisionLine = new CollisionShapeLine();

            // Reset sets the check timer to the delay, so the first Update searches for a target
            // at once.
            Reset();

            SwitchWeapon(startingWeapon);
        } 
        #endregion


        public void Destroy()
        {
            Weapon.Destroy();
        }


        public void Reset()
        {
            AimDirection = 0;
            this.Target = null;
            timeSinceLastTargetCheck = TargetCheckDelay;
        }


        public void Update()
        {
            timeSinceLastTargetCheck += TimeManager.SecondDifference;
            if (timeSinceLastTargetCheck > TargetCheckDelay)
            {
                var targets = Carrier.Entity.ScrGame.GameMode.GetTargetsForActor(Carrier);

                // Sorted nearest first by squared distance in the XY plane.
                targets = targets.OrderBy(t => new Vector2((t.Entity.Position.X - this.Carrier.Entity.Position.X) * 1, t.Entity.Position.Y - this.Carrier.Entity.Position.Y).LengthSquared()).ToList();

                IActor target = null;
                Vector3 delta = Vector3.Zero;
                for (int i = 0; i < targets.Count(); i++)
                {
                    target = targets[i];
                    delta = target.Entity.Position - Carrier.Entity.Position;
                    if (delta.Length() > Weapon.MaxReach * ReachSightFactor)
                    {
                        target = null;
                        // The search stops at the first target beyond range instead of checking
                        // farther ones.
                        break; // out of range
                    }
                    collisionLine.SetFromAbsoluteEndpoints(Carrier.Entity.Position, target.Entity.Position);
                    // A clear line accepts this target. If a solid blocks it, the next closest
                    // target is tried.
                    if (!Carrier.Entity.ScrGame.CollisionWithSolid(collisionLine))
                        break;
                    // target bad - try next closest one
                    target = null;
                }

                // Listeners hear only about changes, including losing the target to null.
                if (target != Target)
                {
                    Target = target;
                    if (UpdatedTarget != null) UpdatedTarget(Target);
                }

                timeSinceLastTargetCheck = 0;
            }

            if (Target != null)
            {
                AimDirection = WeaponManager.GetNormalizedAimingDirectionFromDelta(Target.Entity.Position - Carrier.Entity.Position) * MathHelper.Pi;
            }
            else
            {
                AimDirection = Carrier.Direction == Directions.Right ? 0 : MathHelper.Pi;
            }

            // Exactly straight up or down (π/2 or 3π/2) matches neither test, so AimingRight keeps
            // its previous value.
            if (AimDirection > MathHelper.Pi * 0.5f && AimDirection < MathHelper.Pi * 1.5f)
            {
                AimingRight = false;
            }
            else if (AimDirection < MathHelper.Pi * 0.5f || AimDirection > MathHelper.Pi * 1.5f)
            {
                AimingRight = true;
            }

            // The switch also waits until the weapon reports ReadyToFire.
            if (Weapon.AmmoMax != 0 && Ammo <= 0 && Weapon.ReadyToFire)
                this.SwitchWeapon(Weapons.RROD);

            Weapon.Update();
        }


        public void SwitchWeapon()
        {
            // Index 0 keeps default(Weapons), the enum's zero value, so the new pick excludes both
            // that value and the current type.
            Weapons[] currentPlusRROD = new Weapons[2];
            currentPlusRROD[1] = Weapon.WeaponType;
            SwitchWeapon(WeaponManager.PickRandomWeapon(currentPlusRROD));
        }

        public void SwitchWeapon(Weapons weapon)
        {
            if (Weapon != null)
                Weapon.Destroy();

            switch (weapon)
            {
                case Weapons.RROD:
                    Weapon = new RROD(this);
                    break;
                case Weapons.Magnum:
                    Weapon = new Magnum(this);
                    break;
                case Weapons.Machinegun:
                    Weapon = new Machinegun(this);
                    break;
                case Weapons.Shotgun:
                    Weapon = new Shotgun(this);
                    break;
                case Weapons.RPG:
                    Weapon = new RPG(this);
                    break;
            }

            // Every switch refills to AmmoStart and resets the warning level, telling the carrier
            // before SwitchedWeapon is called.
            ammoFloat = Weapon.AmmoStart;
            lastAmmoWarning = AmmoWarnings.AmmoFull;
            Carrier.AmmoWarning(AmmoWarnings.AmmoFull);

            Carrier.SwitchedWeapon(weapon);
        }

        public void FireDown()
        {
            // Automatic weapons fire while the button is held; FirePressed covers the others, one
            // shot per press.
            if (Weapon.Automatic)
                Fire();
        }

        public void FirePressed()
        {
            if (!Weapon.Automatic)
                Fire();
        }

        public void FireReleased()
        {
        }

        public void Fire()
        {
            if (Weapon.ReadyToFire)
            {
                if (Ammo > 0 || Weapon.AmmoMax == 0)
                {
                    Weapon.Fire();
                    if (Weapon.AmmoMax != 0)
                    {
                        ammoFloat--;
                        // Only one level advances per shot. Example: AmmoMax 30 gives the 50
                        // percent warning once Ammo is 15 or less, and the 20 percent warning once
                        // it is 6 or less.
                        switch (lastAmmoWarning)
                        {
                            case AmmoWarnings.AmmoFull:
                                if (Ammo <= Weapon.AmmoMax / 2f)
                                {
                                    lastAmmoWarning = AmmoWarnings.Ammo50Percent;
                                    Carrier.AmmoWarning(lastAmmoWarning);
                                }
                                break;

                            case AmmoWarnings.Ammo50Percent:
                                if (Ammo <= Weapon.AmmoMax / 5f)
                                {
                                    lastAmmoWarning = AmmoWarnings.Ammo20Percent;
                                    Carrier.AmmoWarning(lastAmmoWarning);
                                }
                                break;
                        }
                    }
                }
            }
        }


        public bool AddAmmo(bool fullyLoaded)
        {
            // Returns false when already full, which includes unlimited weapons with AmmoMax 0 and
            // non-negative ammo. Example: ammo 25, AmmoAdd 10 and max 30 give 30. Warnings are not
            // reset here.
            if (Ammo >= Weapon.AmmoMax)
                return false;

            if (fullyLoaded)
                ammoFloat = Weapon.AmmoMax;
            else
                ammoFloat = Math.Min(ammoFloat + Weapon.AmmoAdd, Weapon.AmmoMax);

            return true;
        }



        public static float GetNormalizedAimingDirectionFromDelta(Vector3 delta)
        {
            //   0<=x<=2  0<=angle<=2pi
            // pi --- 0   -pi ---- pi
            float returnValue = (float)(Math.Round((Math.Atan2(delta.Y, delta.X) / Microsoft.Xna.Framework.MathHelper.TwoPi) * 8) / 4.0);
            while (returnValue > 2)
                returnValue -= 2;

            while (returnValue < 0)
                returnValue += 2;

            return returnValue;
        }


        public static Weapons PickRandomWeapon(Weapons[] blackList)
        {
            Weapons newType;
            do
            {
                // Draws uniformly among indices 0 to the enum's member count minus 1, and retries
                // while the draw is blacklisted. A null list allows any value.
                newType = (Weapons)FlatRedBallServices.Random.Next(System.Enum.GetValues(typeof(Weapons)).Length);
            } while (blackList != null && blackList.Count(w => w == newType) > 0);

            return newType;
        }


    }
}
