/*
 * A coin that bursts out at a random angle, bounces off walls under gravity and flies toward
 * characters so they can collect it. It moves through three states: PreIdle right after creation,
 * when it cannot be picked; Idle, when it steers toward the nearest available actor within range;
 * and HomingIn, reached only after a delay and only with a priority target, when it ignores walls
 * and chases that target with growing speed. If the priority target stops being available, the
 * coin drops back to Idle. Picking it up only hides it and flags it for destruction, and Destroy
 * removes the sprite and shape.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;

using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Math.Geometry;

using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Collision.Handlers;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Weaponry;
using Microsoft.Xna.Framework;

#endregion

namespace K2K_PrinoRo.Entities.World
{
    public class PickupKillerCoin : Entity, ICollidable, IPickable
    {
        #region Counstants
        //Defaults
        private readonly Color Color = Color.Orange;

        //Object specific
        private const float Bounciness = 0.8f;
        private const float MassFactor = 1.0f;
        private const float ExplodeSpeed = 600;
        /// <summary>
        /// A squared distance, so the attraction range is about 70.7 units.
        /// </summary>
        private const float AttractedDistSquared = 5000;
        private const float AttractedSpeedStart = 400f;
        /// <summary>
        /// The acceleration factors are growth per second relative to the current speed, so speed
        /// rises exponentially up to its max; at 60 fps attraction goes from 400 to 420 after one
        /// frame, and homing from 500 to about 517.
        /// </summary>
        private const float AttractedSpeedAcc = 3f;
        private const float AttractedSpeedMax = 800;
        private const float HomeInSpeedStart = 500f;
        private const float HomeInSpeedAcc = 2f;
        private const float HomeInSpeedMax = 1500;
        /// <summary>
        /// InitialDelay is the PreIdle time before pickup is possible; HomeInDelay is the seconds
        /// since creation before homing may begin.
        /// </summary>
        private const float InitialDelay = 0.2f;
        private const float HomeInDelay = 3;

        #endregion Counstants

        #region Fields

        //Graphical components
        private Sprite sprite;

        //Physics
        private CollisionShapeCircle boundingSphere;
        private IWallCollisionHandler wallCollisionHandler;
        private IGravityHandler gravityHandler;

        //Other
        private States state;
        private IActor priorityTarget;
        /// <summary>
        /// artificialSpeed of 0 means the coin is not being steered, which also decides whether
        /// gravity applies.
        /// </summary>
        private float timeSinceCreation, artificialSpeed;

        #endregion Fields

        #region Properties

        public ICollisionShape CollisionShape { get { return boundingSphere; } }
        public bool IsSolid { get { return false; } }
        public bool IsCollisionEnabled { get { return true; } }

        public bool IsPickable { get { return state != States.PreIdle && !DestroyMe; } }

        #endregion Properties

        private enum States
        {
            PreIdle,
            Idle,
            HomingIn
        }

        public PickupKillerCoin(ScrGame scrGame, float x, float y, IActor target = null)
            : base(scrGame)
        {
            // Z of -1 places the coin behind the characters, whose depths come from their player
            // index.
            Position = new Vector3(x, y, -1);
            priorityTarget = target;

            //Graphical components
            sprite = SpriteManager.AddSprite(ContentCentre.BrushFactory.GetRoundBrush(9));
            sprite.PixelSize = 0.5f;
            sprite.Red = Color.R / 255f; sprite.Green = Color.G / 255f; sprite.Blue = Color.B / 255f;
            sprite.ColorOperation = ColorOperation.Multiply;
            sprite.AttachTo(this);

            //Physics components
            boundingSphere = new CollisionShapeCircle();
            ShapeManager.AddCircle(boundingSphere);
            // The collision circle radius matches the sprite's half-width.
            boundingSphere.Radius = sprite.ScaleX;
            boundingSphere.AttachTo(this);
            boundingSphere.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            boundingSphere.Visible = false;

            wallCollisionHandler = new WallCollisionHandlerBounce(this, Bounciness);
            gravityHandler = new GravityHandler(this, MassFactor);


            // A vector of length 600 along +X is rotated by a random angle between 0.25π and 0.75π
            // radians, that is 45° to 135°.
            Velocity = Helper.RotateVector3(new Vector3(ExplodeSpeed, 0, 0), ((float)FlatRedBallServices.Random.NextDouble() * 0.5f + 0.25f) * (float)Math.PI);


            state = States.PreIdle;

            timeSinceCreation = 0;
            artificialSpeed = 0;
        }

        /// <summary>
        /// Delete all the components and destroys itself
        /// </summary>
        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(sprite);
            ShapeManager.Remove(boundingSphere);

            base.Destroy(forced);
        }


        public override void Update()
        {
            base.Update();

            timeSinceCreation += TimeManager.SecondDifference;

            //Check if its purposed target is still alive
            if (priorityTarget != null && !priorityTarget.AvailableAsTarget)
            {
                // An unavailable target is forgotten; a coin that was homing returns to bouncing
                // in Idle with its speed reset.
                priorityTarget = null;

                if (state == States.HomingIn)
                {
                    artificialSpeed = 0;
                    // Homing uses a no-collision wall handler, so the bouncing handler has to be
                    // restored here.
                    wallCollisionHandler = new WallCollisionHandlerBounce(this, Bounciness);
                    state = States.Idle;
                }
            }


            //State handling
            if (state == States.PreIdle && timeSinceCreation > InitialDelay)
                state = States.Idle;

            if (state == States.Idle)
            {
                // Homing needs both the delay to have passed and a priority target; otherwise the
                // coin uses nearest-actor attraction.
                if (timeSinceCreation > HomeInDelay && priorityTarget != null)
                {
                    artificialSpeed = 0;
                    wallCollisionHandler = new WallCollisionHandlerNoColl(this);
                    state = States.HomingIn;
                }
                else
                {
                    //OrderBy distance and take the closest one
                    IActor closest = ScrGame.Actors.OrderBy(a => new Vector2(a.Entity.X - X, a.Entity.Y - Y).LengthSquared())
                                                   .FirstOrDefault(p => p.AvailableAsTarget);
                    // All actors are sorted by distance and the first available one is taken, so
                    // unavailable actors closer by are skipped.
                    if (closest != null)
                    {
                        if (new Vector2(closest.Entity.X - X, closest.Entity.Y - Y).LengthSquared() < AttractedDistSquared)
                        {
                            // Attraction starts at 400 and grows each frame; moving out of range
                            // resets the speed to 0, and gravity takes over again.
                            if (artificialSpeed == 0)
                                artificialSpeed = AttractedSpeedStart;
                            else
                                artificialSpeed = Math.Min(artificialSpeed + artificialSpeed * AttractedSpeedAcc * TimeManager.SecondDifference, AttractedSpeedMax);

                            //Set the velocity in the correct direction
                            Velocity = Vector3.Normalize(closest.Entity.Position - Position) * artificialSpeed;
                            // ZVelocity is zeroed so steering toward a target on another depth
                            // never moves the coin off its own Z.
                            ZVelocity = 0;
                        }
                        else
                        {
                            artificialSpeed = 0;
                        }
                    }
                    else
                    {
                        artificialSpeed = 0;
                    }
                }
            }

            if (state == States.HomingIn)
            {
                if (artificialSpeed == 0)
                    artificialSpeed = HomeInSpeedStart;
                else
                    artificialSpeed = Math.Min(artificialSpeed + artificialSpeed * HomeInSpeedAcc * TimeManager.SecondDifference, HomeInSpeedMax);

                //Set the velocity in the correct direction
                Velocity = Vector3.Normalize(priorityTarget.Entity.Position - Position) * artificialSpeed;
                ZVelocity = 0;
            }

            // Gravity applies only while the coin is not steered; during attraction or homing it
            // flies in a straight line.
            if (state != States.HomingIn && artificialSpeed == 0)
                gravityHandler.ApplyGravity(gravityHandler.InAir());
            else
                gravityHandler.ApplyZeroGravity();

        }

        /// <summary>
        /// Only walls are handled here; pickup happens when the colliding character calls PickedUp.
        /// </summary>
        public void OnCollision(ICollidable other)
        {
            //Check for wall stuffs
            wallCollisionHandler.HandleCollision(other);
        }

        public void PickedUp(IActor actor)
        {
            sprite.Visible = false;
            // Destruction is deferred through DestroyMe, which also makes IsPickable false at
            // once, so no second actor can collect the same coin.
            DestroyMe = true;
        }


        public void ForceShapeUpdate()
        {
            boundingSphere.ForceUpdateDependencies();
        }
    }
}
