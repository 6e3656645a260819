/*
 * Drives a flying enemy that steers toward a visible player or a breadcrumb position, wanders in a
 * random open grid direction when it has no target, shoots at whatever the weapon manager targets,
 * and dies once enough damage lands. Each Update first rechecks the current move target, then
 * searches for a new one every quarter second. When a timer runs out it picks a new velocity, and
 * the actual velocity is eased toward it over half a second. Last it updates the weapon and fires
 * on randomized delays. The weapon manager's UpdatedTarget event feeds the aimed actor's position
 * back into movement, and OnCollision sends wall hits to one of two handlers depending on whether
 * a move target exists.
 */
using System.Collections.Generic;
using System.Linq;
using FlatRedBall;
using FlatRedBall.Math.Geometry;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Collision.Handlers;
using K2K_PrinoRo.Controllers.MonsterControllers;
using K2K_PrinoRo.Displays;
using K2K_PrinoRo.Entities.Effects;
using K2K_PrinoRo.Entities.Projectiles;
using K2K_PrinoRo.Levels;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using K2K_PrinoRo.Weaponry;
using Microsoft.Xna.Framework;

namespace K2K_PrinoRo.Entities.Monsters
{
    public class FloatingMonster : Entity, ICollidable, IArmedActor
    {
        /// <summary>
        /// Squared distance, about 31.6 units, within which the move target counts as reached and
        /// is replaced.
        /// </summary>
        private const int DistanceSquaredToTargetToReach = 1000;
        /// <summary>
        /// Squared distance, about 264.6 units; a player in clear line of sight nearer than this
        /// makes FindMoveToTarget return null instead of a position.
        /// </summary>
        private const int DistanceSquaredToKeepFromPlayers = 70000;
        private const float Radius = 15;
        /// <summary>
        /// Coins spawned at the monster's position on death.
        /// </summary>
        private const int KillerCoinsCount = 5;
        /// <summary>
        /// Scales every incoming hit; a 10-damage hit removes 15 of the starting 100 health.
        /// </summary>
        private const float DamageFactor = 1.5f;
        /// <summary>
        /// The next direction change is drawn uniformly between 3 and 6 seconds after each new
        /// velocity.
        /// </summary>
        private const float ChangeSpeedIntervalRange = 3;
        private const float ChangeSpeedIntervalMin = 3;
        private const float SearchNewTargetInterval = .25f;
        /// <summary>
        /// Delay before a shot is drawn between 0.5 and 1.25 seconds.
        /// </summary>
        private const float FireIntervalRange = .75f;
        private const float FireIntervalMin = .5f;
        /// <summary>
        /// Burst length for automatic weapons is drawn in [3, 13) and is fractional; a draw of 3.4
        /// gives four shots in total.
        /// </summary>
        private const float AutomaticFireShotsMin = 3;
        private const float AutomaticFireShotsRange = 10;
        /// <summary>
        /// Seconds over which Velocity is blended from the old velocity to the new one.
        /// </summary>
        private const float ChangeVelocityDuration = .5f;
        private IMonsterController monsterController;
        private Sprite sprite;
        private CollisionShapeRectangle boundingBox;
        private IWallCollisionHandler wallCollisionHandlerOnTarget;
        private IWallCollisionHandler wallCollisionHandlerRandomMoving;
        private CollisionShapeLine collisionLine;
        private WeaponManager weaponManager;
        private MonsterHUD monsterHUD;
        private CharacterExplosionHandler characterExplosionHandler;
        /// <summary>
        /// Countdown to picking a new velocity; setting it to zero forces a pick at the next
        /// direction check.
        /// </summary>
        private float timeUntilChangeDirection;
        private float timeUntilSearchForTarget;
        private float timeUntilFire;
        /// <summary>
        /// Remaining shots in an automatic burst; while positive, the monster fires every frame the
        /// weapon is ready.
        /// </summary>
        private float automaticFireShotsLeft;
        /// <summary>
        /// Point the monster steers toward; null means it wanders, and wall hits are then handled
        /// by bouncing.
        /// </summary>
        private Vector3? moveToTarget;
        /// <summary>
        /// Both are set by SetNewTargetVelocity and cleared together once the blend finishes.
        /// </summary>
        private Vector3? startVelocity;
        private Vector3? targetVelocity;
        private float timeLeftToReachTargetVelocity;
        private float speed;

        public ActorTypes ActorType { get { return ActorTypes.Monster; } }

        public Entity Entity { get { return this; } }

        public float Health { get; private set; }

        public Weapons WeaponType { get { return weaponManager.Weapon.WeaponType; } }

        /// <summary>
        /// Stops being a target as soon as it is flagged for destruction.
        /// </summary>
        public bool AvailableAsTarget { get { return !DestroyMe; } }

        public Directions Direction
        {
            // Facing follows horizontal velocity, and zero velocity counts as right.
            get
            {
                if (XVelocity < 0)
                {
                    return Directions.Left;
                }
                else
                {
                    return Directions.Right;
                }
            }
        }

        public ICollisionShape CollisionShape { get { return boundingBox; } }

        public bool IsSolid { get { return false; } }

        public bool IsCollisionEnabled { get { return true; } }

        public float TimeAlive { get; private set; }

        /// <summary>
        /// First target search and first direction change both happen a tenth of a second after
        /// spawning.
        /// </summary>
        public FloatingMonster(ScrGame scrGame, IMonsterController monsterController, float x, float y, float speed)
            : base(scrGame)
        {
            this.monsterController = monsterController;
            Position = new Vector3(x, y, 0);
            this.speed = speed;

            sprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texFloatingMonster);
            sprite.PixelSize = .5f;
            // Doubles the size that PixelSize produced.
            sprite.ScaleX *= 2;
            sprite.ScaleY *= 2;
            sprite.AttachTo(this);

            boundingBox = new CollisionShapeRectangle();
            ShapeManager.AddAxisAlignedRectangle(boundingBox);
            boundingBox.ScaleX = 13;
            boundingBox.ScaleY = 13;
            boundingBox.AttachTo(this);
            // IsSolid is false here, so the non-solid debug color is used.
            boundingBox.Color = IsSolid ? Info.CollisionSolidColor : Info.CollisionNonSolidColor;
            boundingBox.Visible = false;

            wallCollisionHandlerOnTarget = new MonsterWallCollisionHandler(this);
            wallCollisionHandlerRandomMoving = new WallCollisionHandlerBounce(this);

            collisionLine = new CollisionShapeLine();
            characterExplosionHandler = new CharacterExplosionHandler(this);
            // The candidate list holds only RROD.
            weaponManager = new WeaponManager(this, WeaponManager.PickRandomWeapon(new[] { Weapons.RROD }));
            // Unsubscribed in Destroy; the handler turns the weapon's target into a move target.
            weaponManager.UpdatedTarget += WeaponManagerUpdatedTarget;
            monsterHUD = new MonsterHUD(this);
            Health = 100;

            timeUntilChangeDirection = .1f;
            timeUntilSearchForTarget = .1f;

            // If a ready target exists from the start, the first shot waits this full second;
            // otherwise the no-target branch resets it to -1.
            timeUntilFire = 1f;
            moveToTarget = null;
            TimeAlive = 0;
        }

        public override void Destroy(bool forced)
        {
            weaponManager.UpdatedTarget -= WeaponManagerUpdatedTarget;

            weaponManager.Destroy();
            monsterHUD.Destroy();
            SpriteManager.RemoveSprite(sprite);
            ShapeManager.Remove(boundingBox);
            characterExplosionHandler.Destroy(true);
            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();
            if (DestroyMe)
            {
            }
            else
            {
                #region Check new target (lost track of old one)

                // A reached target is replaced, and a target hidden behind solid geometry is
                // dropped so the monster falls back to wandering.
                if (moveToTarget.HasValue)
                {
                    if ((moveToTarget.Value - Position).LengthSquared() < DistanceSquaredToTargetToReach)
                    {
                        // Passing the old point keeps the same breadcrumb from being chosen again;
                        // a null result leaves the monster wandering.
                        moveToTarget = FindMoveToTarget(moveToTarget);
                        timeUntilSearchForTarget = SearchNewTargetInterval;
                        // Zero makes the direction check below fire in this same Update, once the
                        // frame time is subtracted.
                        timeUntilChangeDirection = 0f;
                    }
                    else if (moveToTarget.HasValue && DoWallsIntersectWithTarget(moveToTarget.Value))
                    {
                        moveToTarget = null;
                    }
                }

                #endregion

                #region Check to get new target

                timeUntilSearchForTarget -= TimeManager.SecondDifference;
                if (timeUntilSearchForTarget < 0)
                {
                    Vector3? newTarget = FindMoveToTarget();
                    // A null result keeps the current target, unlike the reached-target case
                    // above.
                    if (newTarget != null && newTarget != moveToTarget)
                    {
                        moveToTarget = newTarget;
                        timeUntilChangeDirection = 0f;
                    }
                    timeUntilSearchForTarget = SearchNewTargetInterval;
                }

                #endregion

                #region change direction

                timeUntilChangeDirection -= TimeManager.SecondDifference;
                if (timeUntilChangeDirection < 0)
                {
                    Vector3 velocity;

                    if (moveToTarget.HasValue)
                    {
                        // A target is re-aimed at only when this timer fires or a new target
                        // resets it, so a moving player is followed in steps.
                        Vector3 dir = (moveToTarget.Value - Position);
                        dir.Normalize();
                        velocity = dir * speed;
                    }
                    else
                    {
                        velocity = FindRandomDirection() * speed;
                    }

                    SetNewTargetVelocity(velocity);
                    // The next change comes 3 to 6 seconds later, unless a new target or a bounce
                    // resets the timer first.
                    timeUntilChangeDirection = (float)FlatRedBallServices.Random.NextDouble() * ChangeSpeedIntervalRange + ChangeSpeedIntervalMin;
                }

                if (targetVelocity != null)
                {
                    timeLeftToReachTargetVelocity -= TimeManager.SecondDifference;
                    if (timeLeftToReachTargetVelocity > 0)
                    {
                        // The lerp amount grows from 0 to 1 as the blend elapses; with 0.2 s left
                        // it is 1 - 0.2/0.5 = 0.6, which is 60% of the way to the new velocity.
                        Velocity = Vector3.Lerp(startVelocity.Value, targetVelocity.Value, 1f - (timeLeftToReachTargetVelocity / ChangeVelocityDuration));
                    }
                    else
                    {
                        // Snaps exactly to the new velocity and clears both fields so the blend
                        // stops.
                        Velocity = targetVelocity.Value;
                        startVelocity = targetVelocity = null;
                    }
                }

                #endregion

                #region fire

                // May raise UpdatedTarget, whose handler resets the direction timer; that change
                // is picked up on the next Update.
                weaponManager.Update();

                if (weaponManager.Target != null && weaponManager.Weapon.ReadyToFire)
                {
                    // A negative value means no delay is running, so a fresh one is drawn.
                    if (timeUntilFire < 0)
                    {
                        timeUntilFire = (float)FlatRedBallServices.Random.NextDouble() * FireIntervalRange + FireIntervalMin;
                    }

                    timeUntilFire -= TimeManager.SecondDifference;

                    // Fires when the delay expires, or on every ready frame while an automatic
                    // burst still has shots left.
                    if (timeUntilFire < 0 || (weaponManager.Weapon.Automatic && automaticFireShotsLeft > 0))
                    {
                        weaponManager.Fire();
                        weaponManager.AddAmmo(true);
                        if (weaponManager.Weapon.Automatic)
                        {
                            // A new burst length is drawn only when the previous burst is used up.
                            if (automaticFireShotsLeft <= 0)
                            {
                                automaticFireShotsLeft = AutomaticFireShotsMin +
                                    (float)FlatRedBallServices.Random.NextDouble() * AutomaticFireShotsRange;
                            }

                            automaticFireShotsLeft--;
                        }

                        // Resetting to -1 makes the next ready frame draw a new delay.
                        timeUntilFire = -1;
                    }
                }
                else
                {
                    // Without a target or a ready weapon, any pending delay is discarded.
                    timeUntilFire = -1;
                }

                #endregion

                // The sprite faces the aim, not the direction of travel.
                sprite.FlipHorizontal = !weaponManager.AimingRight;
                monsterHUD.Update();
                TimeAlive += TimeManager.SecondDifference;
            }
        }

        /// <summary>
        /// Branches run in order: a destroyed monster ignores everything, then the wall handler for
        /// the current movement mode gets first try, and damage is handled only if neither wall
        /// handler consumed the collision.
        /// </summary>
        public void OnCollision(ICollidable other)
        {
            if (DestroyMe)
            {
            }
            else if (moveToTarget != null && wallCollisionHandlerOnTarget.HandleCollision(other))
            {
            }
            else if (moveToTarget == null && wallCollisionHandlerRandomMoving.HandleCollision(other))
            {
                // After a bounce while wandering, a fresh random direction is picked and the next
                // change rescheduled.
                SetNewTargetVelocity(FindRandomDirection() * speed);
                timeUntilChangeDirection = (float)FlatRedBallServices.Random.NextDouble() * ChangeSpeedIntervalRange + ChangeSpeedIntervalMin;
            }
            else if (other is IDamager)
            {
                IDamager damager = other as IDamager;
                if (damager.AffectsActor(this))
                {
                    if (ScrGame.GameMode.DoesDamagerAffectActor(damager, this))
                    {
                        damager.HitActor(this);
                        TakeDamage(damager, damager.Owner);

                        #region Play sound

                        // Bullets under 25 damage play the light cue; heavier bullets, explosions
                        // and melee hits play the heavy cue; other damagers play nothing.
                        if (damager is Bullet && damager.Damage < 25)
                        {
                            AudioManager.Instance.SoundBank.PlayCue("BulletBodyImpact");
                        }
                        else if (damager is Bullet || damager is Explosion || damager is MeleeHit)
                        {
                            AudioManager.Instance.SoundBank.PlayCue("BodyImpactHeavy");
                        }

                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Monsters ignore kill reports.
        /// </summary>
        public void ReportKill(IActor player)
        {
        }

        public void ForceShapeUpdate()
        {
            boundingBox.ForceUpdateDependencies();
        }

        public void SwitchedWeapon(Weapons weaponType)
        {
        }

        public void AmmoWarning(AmmoWarnings warning)
        {
        }

        /// <summary>
        /// Starts a blend from the current velocity, so a call during a blend restarts it from the
        /// velocity reached so far.
        /// </summary>
        private void SetNewTargetVelocity(Vector3 velocity)
        {
            startVelocity = Velocity;
            targetVelocity = velocity;
            timeLeftToReachTargetVelocity = ChangeVelocityDuration;
        }

        /// <summary>
        /// At zero health or below, the shooter is credited, the monster explodes, drops coins, is
        /// flagged for destruction, notifies its controller and records the kill.
        /// </summary>
        private void TakeDamage(IDamager damager, IActor shooter = null)
        {
            Health -= damager.Damage * DamageFactor;
            if (Health <= 0)
            {
                if (shooter != null)
                {
                    shooter.ReportKill(this);
                }
                characterExplosionHandler.Explode();
                for (int i = 0; i < KillerCoinsCount; i++)
                    new World.PickupKillerCoin(ScrGame, X, Y, shooter as PlayerCharacter);
                // With DestroyMe set, OnCollision ignores later hits, so this death branch runs
                // once.
                DestroyMe = true;
                monsterController.MonsterGotKilled(this, shooter);
                Helper.AddKillToBattleDataModel(
                    ScrGame.BattleDataAggregate, this, shooter, damager, ScrGame.TimePlaying);
            }
        }

        /// <summary>
        /// Reuses one line shape; true means solid geometry blocks the straight path to the target.
        /// </summary>
        private bool DoWallsIntersectWithTarget(Vector3 target)
        {
            collisionLine.SetFromAbsoluteEndpoints(Position, target);
            return ScrGame.CollisionWithSolid(collisionLine);
        }

        private void WeaponManagerUpdatedTarget(IActor target)
        {
            // A null target leaves the current move target unchanged.
            if (target != null)
            {
                // Keeps the monster's own Z so the steering vector stays in the XY plane.
                moveToTarget = new Vector3(target.Entity.X, target.Entity.Y, Z);
                timeUntilSearchForTarget = SearchNewTargetInterval;
                timeUntilChangeDirection = 0f;
            }
        }

        /// <summary>
        /// Visible players come first: one inside the keep-away distance cancels the search with
        /// null; otherwise the last visible player in the list wins. With no visible player,
        /// breadcrumbs are scanned from the highest index down, and each clear one overwrites t, so
        /// the clear breadcrumb with the smallest index is chosen, skipping ignorePosition.
        /// </summary>
        private Vector3? FindMoveToTarget(Vector3? ignorePosition = null)
        {
            Vector3? t = null;
            foreach (PlayerCharacter character in ScrGame.PlayersCharacters)
            {
                if (!DoWallsIntersectWithTarget(character.Position))
                {
                    if ((Position - character.Position).LengthSquared() < DistanceSquaredToKeepFromPlayers)
                    {
                        return null;
                    }
                    else
                    {
                        t = character.Position;
                    }
                }
            }

            if (t == null)
            {
                for (int i = monsterController.Breadcrumbs.Count - 1; i >= 0; i--)
                {
                    Vector3 pos = monsterController.Breadcrumbs[i].position;
                    if (ignorePosition == null || ignorePosition.Value.X != pos.X || ignorePosition.Value.Y != pos.Y)
                    {
                        if (!DoWallsIntersectWithTarget(pos))
                        {
                            t = pos;
                        }
                    }
                }
            }

            // The candidate is compared before its Z is replaced; a match with moveToTarget
            // returns null, so callers see no change.
            if (t != null && t != moveToTarget)
            {
                return new Vector3(t.Value.X, t.Value.Y, Z);
            }

            return null;
        }

        /// <summary>
        /// Probes the four grid neighbours. A diagonal is added only when its horizontal neighbour,
        /// its vertical neighbour and the diagonal cell are all open. One candidate is then picked
        /// uniformly.
        /// </summary>
        private Vector3 FindRandomDirection()
        {
            Vector2 position = Levels.LevelBuilder.FromActualToGrid(Position);
            int gridX = (int)position.X;
            int gridY = (int)position.Y;

            List<Vector3> clearSides = new List<Vector3>();
            if (!ScrGame.LevelBuilder.IsSolidAtLocation(gridX + 1, gridY))
            {
                clearSides.Add(Vector3.Right);
            }

            if (!ScrGame.LevelBuilder.IsSolidAtLocation(gridX - 1, gridY))
            {
                clearSides.Add(Vector3.Left);
            }

            // The code pairs grid row +1 with world Down and grid row -1 with world Up.
            if (!ScrGame.LevelBuilder.IsSolidAtLocation(gridX, gridY + 1))
            {
                if (clearSides.Contains(Vector3.Right) && !ScrGame.LevelBuilder.IsSolidAtLocation(gridX + 1, gridY + 1))
                {
                    clearSides.Add(new Vector3(1, -1, 0));
                }

                if (clearSides.Contains(Vector3.Left) && !ScrGame.LevelBuilder.IsSolidAtLocation(gridX - 1, gridY + 1))
                {
                    clearSides.Add(new Vector3(-1, -1, 0));
                }

                clearSides.Add(Vector3.Down);
            }

            if (!ScrGame.LevelBuilder.IsSolidAtLocation(gridX, gridY - 1))
            {
                if (clearSides.Contains(Vector3.Right) && !ScrGame.LevelBuilder.IsSolidAtLocation(gridX + 1, gridY - 1))
                {
                    clearSides.Add(new Vector3(1, 1, 0));
                }

                if (clearSides.Contains(Vector3.Left) && !ScrGame.LevelBuilder.IsSolidAtLocation(gridX - 1, gridY - 1))
                {
                    clearSides.Add(new Vector3(-1, 1, 0));
                }

                clearSides.Add(Vector3.Up);
            }

            if (clearSides.Count > 0)
            {
                Vector3 result = clearSides[FlatRedBall.FlatRedBallServices.Random.Next(clearSides.Count)];
                // Diagonals have length about 1.414, so normalizing keeps the speed equal in every
                // direction.
                result.Normalize();
                return result;
            }
            else
            {
                // When fully enclosed, the monster stays still until the next direction change.
                return Vector3.Zero;
            }
        }
    }
}
