/*
 * Controls one player's character: each frame it reads that player's input to run, jump and fire,
 * applies gravity and wall collisions through handler objects, and reacts to collisions with
 * damaging objects and pickups. It tracks health, kills and deaths; on death it credits the
 * shooter, notifies the game mode and records the kill, and after PrepareRespawn sets a countdown,
 * Update brings it back through Respawn at an elevator chosen by the game mode. The constructor
 * builds sprites, the bounding box and the helper components, then calls Respawn, so every
 * component must exist before that call. Destroy tears all of them down again.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;

using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Math.Geometry;

using K2K_PrinoRo.Collision.Handlers;
using K2K_PrinoRo.Displays;
using K2K_PrinoRo.Entities.Effects;
using K2K_PrinoRo.Input;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Weaponry;
using Microsoft.Xna.Framework;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Entities.Projectiles;

#endregion

namespace K2K_PrinoRo.Entities
{
    /// <summary>
    /// The playing character.<br/>
    /// Control him and blast your friends back to the stone age!
    /// </summary>
    public class PlayerCharacter : Entity, ICollidable, IArmedActor
    {

        /// <summary>
        /// Indexed by PlayerNumber - 1, so player numbers 1 to 4 each get one color.
        /// </summary>
        public static readonly Color[] Colors = new Color[]
        { /* Player 1 */ Color.Lime,
          /* Player 2 */ Color.Magenta,
          /* Player 3 */ Color.Aqua,
          /* Player 4 */ Color.Yellow,
        };

        #region Counstants

        //Defaults
        public const float PlayerSize = 13;
        private const float MassFactor = 1.0f;
        
        /// <summary>
        /// Added to XVelocity per second while running; at 10000, full RunningSpeed of 337.5 is
        /// reached in about 0.034 seconds.
        /// </summary>
        private const float RunningAcceleration = 10000;
        
        /// <summary>
        /// JumpMaxHeight feeds the jumpPower formula, JumpStopVelocity caps upward speed once jump
        /// is released, and JumpHelpDuration is the grace time after leaving the ground during
        /// which a jump still starts.
        /// </summary>
        private const float JumpMaxHeight = 200;
        private const float JumpStopVelocity = 50;
        private const float JumpHelpDuration = 0.07f;
        private readonly float RunningSpeed = 337.5f;

        #endregion Counstants


        #region Attribute

        //Testing Stuff
        public readonly Color Color;


        //Jumpstuff
        private readonly float jumpPower;

        //Game Stuff
        private float _health;
        private int _kills;
        private int _deaths;

        //Graph. components
        private Sprite spriteHair;
        private Sprite spriteHead;
        private Sprite spriteTorso;
        private Sprite spriteLegs;

        //Physics stuff
        private CollisionShapeRectangle boundingBox;
        private IWallCollisionHandler wallCollisionHandler;
        private IGravityHandler gravityHandler;

        //Components
        private PlayerHUD playerHUD;
        private InfoText infoText;
        private CharacterExplosionHandler characterExplosionHandler;
        private Shield shield;

        //Other
        private float baseZ;
        /// <summary>
        /// prevAirState holds the state before the last switch, and timeInCurrentAirState is reset
        /// to 0 on every switch; together they drive the jump grace window.
        /// </summary>
        private AirStates airState, prevAirState;
        private float timeInCurrentAirState;
        private bool isRunning;
        /// <summary>
        /// Counts down in Update only while the character is dead and the value is above 0.
        /// </summary>
        private float timeUntilRespawn;
        private bool godMode;



        #endregion Attribute

        #region Properties

        public ActorTypes ActorType { get { return ActorTypes.Player; } }
        public Entity Entity { get { return this; } }
        public bool AvailableAsTarget { get { return !DestroyMe && Alive; } }


        /// <summary>
        /// Health is clamped to 0 to 100, and Kills and Deaths never go below 0, so a suicide at 0
        /// kills leaves 0.
        /// </summary>
        public float Health { get { return _health; } private set { _health = MathHelper.Clamp(value, 0, 100); } }
        public int Kills { get { return _kills; } private set { _kills = Math.Max(value, 0); } }
        public int Deaths { get { return _deaths; } private set { _deaths = Math.Max(value, 0); } }
        /// <summary>
        /// Only living characters below full health take body parts.
        /// </summary>
        public bool WillPickupBodypart { get { return Alive && Health < 100; } }


        public Player Player { get; private set; }
        public ICollisionShape CollisionShape { get { return boundingBox; } }
        public bool IsSolid { get { return false; } }
        public bool IsCollisionEnabled { get { return true; } }
        public bool Alive { get; private set; }
        public IInput Input { get; private set; }
        public Directions Direction { get; private set; }
        public WeaponManager WeaponManager { get; private set; }
        
        public int Points { get; private set; }
        public float TimeAlive { get; private set; }

        #endregion Properties




        /// <summary>
        /// Inits a new player
        /// </summary>
        public PlayerCharacter(Player player, ScrGame scrGame, Weapons startingWeapon)
            : base(scrGame)
        {
            Player = player;
            Input = player.Input;
            // Each player's PlayerIndex becomes its depth, giving every character its own Z layer.
            baseZ = Player.PlayerIndex;
            Position = new Vector3(0, 0, baseZ);

            Color = Colors[Player.PlayerNumber - 1];

            #region Inizialize graphical components
            //Graphics Stuff
            spriteHair = SpriteManager.AddSprite(ContentCentre.texCharHairIdle);
            spriteHair.PixelSize = 0.5f;
            // Doubles the size set by PixelSize on both axes.
            spriteHair.ScaleX *= 2; 
            spriteHair.ScaleY *= 2;
            // RelativeZ 0.1 draws the hair slightly in front of the other body sprites.
            spriteHair.RelativeZ = 0.1f;
            // Only hair and torso are tinted in the player color through Modulate; head and legs
            // keep their texture colors.
            spriteHair.Red = Color.R / 255f; spriteHair.Green = Color.G / 255f; spriteHair.Blue = Color.B / 255f;
            spriteHair.ColorOperation = ColorOperation.Modulate;
            spriteHair.AttachTo(this);

            spriteHead = SpriteManager.AddSprite(ContentCentre.texCharHeadIdle);
            spriteHead.PixelSize = 0.5f;
            spriteHead.ScaleX *= 2;
            spriteHead.ScaleY *= 2;
            spriteHead.AttachTo(this);
            
            spriteTorso = SpriteManager.AddSprite(ContentCentre.texCharTorsoIdle);
            spriteTorso.PixelSize = 0.5f;
            spriteTorso.ScaleX *= 2;
            spriteTorso.ScaleY *= 2;
            spriteTorso.Red = Color.R / 255f; spriteTorso.Green = Color.G / 255f; spriteTorso.Blue = Color.B / 255f;
            spriteTorso.ColorOperation = ColorOperation.Modulate;
            spriteTorso.AttachTo(this);
            
            spriteLegs = SpriteManager.AddSprite(ContentCentre.aniCharLegsRun);
            spriteLegs.PixelSize = 0.5f;
            // The legs animation stays off until the character starts running.
            spriteLegs.Animate = false;
            spriteLegs.AttachTo(this);



            //Physics stuff
            boundingBox = new CollisionShapeRectangle();
            ShapeManager.AddAxisAlignedRectangle(boundingBox);
            boundingBox.ScaleX = PlayerSize;
            boundingBox.ScaleY = PlayerSize;
            boundingBox.AttachTo(this);
            // IsSolid is always false here, so the hidden box gets the non-solid debug color.
            boundingBox.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            boundingBox.Visible = false;

            wallCollisionHandler = new PlayerWallCollisionHandler(this);
            gravityHandler = new GravityHandler(this, MassFactor);

            //Instances
            characterExplosionHandler = new CharacterExplosionHandler(this);
            shield = new Shield(this);
            infoText = new InfoText(this, new Vector3(0, +30, 0.1f));
            WeaponManager = new WeaponManager(this, startingWeapon);
            playerHUD = new PlayerHUD(this);


            godMode = false;


            #endregion

            // The chained assignment sets Points, then Deaths, then Kills to 0.
            Kills = Deaths = Points = 0;

            //Calculate the jump power
            float g = -Info.Gravity;
            // g * sqrt(2h / g) simplifies to sqrt(2 * g * h), the launch speed that rises exactly
            // JumpMaxHeight under constant gravity g; for instance g = 1000 gives about 632.
            jumpPower = (float)(g * Math.Sqrt(2 * JumpMaxHeight / g));

            // Respawn(true) sets Alive back to true and skips the weapon reset, so the starting
            // weapon passed in stays equipped.
            Alive = false;
            timeUntilRespawn = 0;

            Respawn(true);
        }

        /// <summary>
        /// Delete all the components and destroys itself
        /// </summary>
        public override void Destroy(bool forced)
        {
            //Destroy components
            WeaponManager.Destroy();
            playerHUD.Destroy();
            infoText.Destroy();

            //Remove sprites
            SpriteManager.RemoveSprite(spriteHair);
            SpriteManager.RemoveSprite(spriteHead);
            SpriteManager.RemoveSprite(spriteTorso);
            SpriteManager.RemoveSprite(spriteLegs);

            //Remove physics
            ShapeManager.Remove(boundingBox);

            //Particles
            characterExplosionHandler.Destroy(false);
            shield.Destroy(false);

            // The base destroy runs last, after every component and shape this class created has
            // been removed.
            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();

            //Check for respawn
            if (!Alive && timeUntilRespawn > 0)
            {
                // Respawn fires only once the countdown drops below zero, and only while dead.
                timeUntilRespawn -= TimeManager.SecondDifference;

                if (timeUntilRespawn < 0)
                    Respawn(false);
            }


            if (Alive)
            {
                //Jumping and gravity

                timeInCurrentAirState += TimeManager.SecondDifference;

                bool inAir = gravityHandler.InAir();
                // InAir is queried once and used both for gravity and for the state switch that
                // follows: touching ground switches to Landed, and leaving the ground without a
                // jump switches to Falling with Landed recorded as the previous state.
                gravityHandler.ApplyGravity(inAir);

                //State evaluation
                if (!inAir && airState != AirStates.Landed)
                    SwitchAirState(AirStates.Landed);
                else if (inAir && airState == AirStates.Landed)
                    SwitchAirState(AirStates.Falling);             


                //Controlled Values for player
                Input.Update();

                // A jump starts when landed or within JumpHelpDuration after leaving Landed;
                // walking off a ledge and pressing jump 0.05 s later still jumps. Jumping records
                // Jumping as the previous state too, so holding the button cannot retrigger the
                // grace window in mid-air.
                if (Input.JumpDown)
                {
                    //Jump
                    if (airState == AirStates.Landed ||
                        (prevAirState == AirStates.Landed && timeInCurrentAirState < JumpHelpDuration))
                    {
                        YVelocity = jumpPower;
                        YAcceleration = 0;

                        SwitchAirState(AirStates.Jumping, true);
                    }
                }
                else if (airState == AirStates.Jumping)
                {
                    //Stop jumping
                    YVelocity = Math.Min(YVelocity, JumpStopVelocity); //Should be 0, but the higher, the more flexible
                    // Releasing jump early caps upward speed at 50, giving shorter hops; downward
                    // speeds pass through Math.Min unchanged.
                    SwitchAirState(AirStates.Falling);
                }

                //Running
                bool goingLeft = Input.LeftDown;
                bool goingRight = Input.RightDown;

                // Running stops as soon as the key for the current direction is released, and
                // horizontal speed drops to 0 at once with no deceleration.
                if (isRunning) //Stop running
                {
                    if ((Direction == Directions.Left && !goingLeft) ||
                        (Direction == Directions.Right && !goingRight))
                    {
                        XVelocity = 0;

                        isRunning = false;

                        spriteLegs.Animate = false;
                        spriteLegs.CurrentFrameIndex = 0;
                    }
                }

                // This runs in the same frame as a stop, so turning from left to right restarts
                // running immediately; with both keys held, left wins.
                if (!isRunning) //Start running
                {
                    if (goingLeft || goingRight)
                    {
                        if (goingLeft)
                            Direction = Directions.Left;
                        else if (goingRight)
                            Direction = Directions.Right;

                        isRunning = true;

                        spriteLegs.Animate = true;
                        // Frame 0 is the standing pose, so the run starts at frame 1. While
                        // running, XVelocity grows by RunningAcceleration times frame time times
                        // Direction as an int and is clamped to plus or minus RunningSpeed; at 60
                        // fps each frame adds about 167, reaching full speed on the third frame.
                        spriteLegs.CurrentFrameIndex = 1;
                    }
                }

                //Runningspeed
                if (isRunning)
                    XVelocity = MathHelper.Clamp(XVelocity + RunningAcceleration * TimeManager.SecondDifference * (int)Direction, -RunningSpeed, RunningSpeed);

                //Fire
                if (Input.FireDown)
                    WeaponManager.FireDown();
                // The three fire checks are independent, so one frame can trigger more than one of
                // them.
                if (Input.FirePressed)
                    WeaponManager.FirePressed();
                if (Input.FireReleased)
                    WeaponManager.FireReleased();


                //Sprite flip 
                spriteHair.FlipHorizontal = spriteHead.FlipHorizontal = spriteTorso.FlipHorizontal = !WeaponManager.AimingRight;
                // The upper body faces the aim and the legs face the run direction, so a character
                // can run one way while shooting the other.
                spriteLegs.FlipHorizontal = (Direction == Directions.Left);
                spriteLegs.ScaleX = spriteTorso.ScaleX;
                spriteLegs.ScaleY = spriteTorso.ScaleY;

                TimeAlive += TimeManager.SecondDifference;
            }

            // These run even while dead, so weapons, HUD and info text keep updating during the
            // respawn wait.
            WeaponManager.Update();
            playerHUD.Update();
            infoText.Update();
        }




        /// <summary>
        /// Called if a collision occurs
        /// </summary>
        public void OnCollision(ICollidable other)
        {
            // Dead characters ignore every collision, pickups included; a collision the wall
            // handler accepts ends processing before damage or pickups are checked.
            if (!Alive)
                return;

            //Check for wall stuffs
            if (wallCollisionHandler.HandleCollision(other))
                return;


            //Check against bullets
            if (other is IDamager && !shield.ShieldEnabled)
            {
                // Damage applies only with the shield off, when the damager affects this actor and
                // the game mode allows it; HitActor is told before the damage is taken.
                IDamager damager = other as IDamager;
                if (damager.AffectsActor(this) && ScrGame.GameMode.DoesDamagerAffectActor(damager, this))
                {
                    damager.HitActor(this);

                    TakeDamage(damager, damager.Owner);

                    //Play sound
                    if (damager is Bullet  && damager.Damage < 25)
                    {
                        // Bullets under 25 damage get the light impact sound; heavier bullets,
                        // explosions and melee hits get the heavy one, and other damagers play
                        // nothing.
                        AudioManager.Instance.SoundBank.PlayCue("BulletBodyImpact");
                    }
                    else if (damager is Bullet || damager is Explosion || damager is MeleeHit)
                    {
                        AudioManager.Instance.SoundBank.PlayCue("BodyImpactHeavy");
                    }

                }
            }

            //Check for pickups
            else if (other is PickupAmmo && ((PickupAmmo)other).IsPickable)
            {
                PickupAmmo pickupAmmo = (PickupAmmo)other;
                if (WeaponManager.AddAmmo(pickupAmmo.SuperCatch))
                    pickupAmmo.PickedUp(this);
            }
            else if (other is PickupWeaponCrate && ((PickupWeaponCrate)other).IsPickable)
            {
                // A crate is taken only while holding the RROD weapon; otherwise it is left in
                // place.
                if (WeaponManager.Weapon.WeaponType == Weapons.RROD)
                {
                    int len = Enum.GetValues(typeof(Weapons)).Length - 1;
                    // Next(len + 1) returns 0 to len, so the shield comes with a chance of 1 in
                    // the number of Weapons values; with six values that is 1 in 6.
                    if (FlatRedBallServices.Random.Next(len+1) == 0)
                    {
                        shield.EnableShield(Info.CharacterShieldDurationAsWeapon);

                        infoText.ShowText(String.Format("{0} second Shield", Info.CharacterShieldDurationAsWeapon), Color.White);
                    }
                    else
                    {
                        WeaponManager.SwitchWeapon();
                    }

                    ((PickupWeaponCrate)other).PickedUp(this);

                    Input.SetVibration(0, 0.7f, 0.15f, true);
                }
            }
            else if (other is PickupHealth && ((PickupHealth)other).IsPickable)
            {
                // Heals half of the missing health: 40 becomes 70, and 90 becomes 95.
                Health += (100 - Health) / 2;
                ((PickupHealth)other).PickedUp(this);
            }
            else if (other is PickupBodyPart && ((PickupBodyPart)other).IsPickable)
            {
                if (WillPickupBodypart)
                {
                    // healBy is capped so health stops at 100; at 90 health a 25-point part heals
                    // only 10, and that 10 is what the info text shows.
                    float healBy = Math.Min(Health + ((PickupBodyPart)other).Health, 100) - Health;

                    Health += healBy;
                    ((PickupBodyPart)other).PickedUp(this);

                    infoText.ShowText("health", (int)Math.Round(healBy), new Color(0, 1f, 0));

                    Input.SetVibration(0, 0.3f, 0.15f, true);
                }
            }
            else if (other is PickupKillerCoin && ((PickupKillerCoin)other).IsPickable)
            {
                // Points counts collected coins; the game mode is told after the coin is marked
                // picked up.
                Points++;
                ((PickupKillerCoin)other).PickedUp(this);

                ScrGame.GameMode.OnPickupKillerCoin(this);
            }
            
        }

        public void ReportSuicide()
        {
            // The Kills setter keeps the count at 0 or above.
            Kills--;
        }
        public void ReportKill(IActor actor)
        {
            Kills++;

            // The game mode is notified after the kill has been counted.
            ScrGame.GameMode.OnPlayerKill(this, actor);
        }

        public void ForceShapeUpdate()
        {
            boundingBox.ForceUpdateDependencies();
        }

        public void PrepareRespawn(float timeToWait)
        {
            // Z of -1000 moves the dead character far behind the scene until Respawn restores its
            // depth.
            Z = -1000;
            timeUntilRespawn = timeToWait;
        }

        public void SwitchedWeapon(Weapons weaponType)
        {
            infoText.ShowText(weaponType.WeaponName(), Color.White);
        }

        /// <summary>
        /// Only these two warning levels produce text; any other value shows nothing.
        /// </summary>
        public void AmmoWarning(AmmoWarnings warning)
        {
            switch (warning)
            {
                case AmmoWarnings.Ammo50Percent:
                    infoText.ShowText("ammo 50%", Color.Yellow);
                    break;
                case AmmoWarnings.Ammo20Percent:
                    infoText.ShowText("low ammo", Color.Yellow);
                    break;
            }
        }



        /// <summary>
        /// Processes damaging
        /// </summary>
        /// <param name="damager">How much damage is taken</param>
        private void TakeDamage(IDamager damager, IActor shooter = null)
        {
            // With godMode set, health stays unchanged, but the vibration and the death check
            // still run.
            if (!godMode)
                Health -= damager.Damage;

            // Vibration strength grows with damage and is capped at 1.
            Input.SetVibration(Math.Min(0.5f + damager.Damage / 50, 1), 0, 0.2f, true);

            // Health is clamped at 0, so this means exactly 0. A null shooter gets no kill credit,
            // and killing yourself lowers your own kills instead.
            if (Health <= 0)
            {
                if (shooter != null)
                {
                    if (shooter == this)
                    {
                        ReportSuicide();
                    }
                    else
                    {
                        shooter.ReportKill(this);
                    }
                }

                characterExplosionHandler.Explode();

                Deaths ++;
                Alive = false;
                // Alive is set false before the game mode is notified, so the character already
                // counts as unavailable as a target.
                ScrGame.GameMode.OnPlayerDeath(this);

                Helper.AddKillToBattleDataModel(ScrGame.BattleDataAggregate, this, shooter, damager, ScrGame.TimePlaying);
            }
        }


        /// <summary>
        /// Resets life, movement and air state; only later respawns reset the weapon to RROD, since
        /// the initial spawn keeps the starting weapon.
        /// </summary>
        private void Respawn(bool initialSpawn)
        {
            Alive = true;
            Health = 100;

            prevAirState = airState = AirStates.Falling;
            timeInCurrentAirState = 0;

            Direction = Directions.Right;
            isRunning = false;
            Velocity = Vector3.Zero;

            if (!initialSpawn)
            {
                WeaponManager.SwitchWeapon(Weapons.RROD);
                WeaponManager.Reset();
            }

            // The game mode picks the elevator, and its spawn position is combined with the
            // player's own baseZ, which also undoes the -1000 Z set while waiting.
            Elevator spawnElevator = ScrGame.GameMode.GetElevatorForActor(this, initialSpawn);
            Position = new Vector3(spawnElevator.SpawnPosition, baseZ);
            spawnElevator.OpenAndCloseDoors();

            // Every spawn starts with a shield, which blocks damage in OnCollision while it lasts.
            shield.EnableShield(Info.CharacterShieldDuration);

            TimeAlive = 0;
        }
        /// <summary>
        /// Switching to the current state is a no-op, so its timer keeps running;
        /// setPrevAirStateToo records the new state as the previous one as well.
        /// </summary>
        private void SwitchAirState(AirStates newState, bool setPrevAirStateToo = false)
        {
            if (airState != newState)
            {
                prevAirState = setPrevAirStateToo ? newState : airState;
                airState = newState;
                timeInCurrentAirState = 0;
            }
        }


        /// <summary>
        /// Describes the airstage
        /// </summary>
        private enum AirStates
        {
            Landed,
            Falling,
            Jumping
        }
    }
}
