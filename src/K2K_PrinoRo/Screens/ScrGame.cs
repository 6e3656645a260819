/*
 * Runs one match: it builds the level, lighting, clock and doors, then each frame resolves
 * collisions, updates entities and checks the game mode for its end. State goes from Initializing
 * to OpeningDoors to Running and then GameOver, or to ClosingDoors on restart or exit. Door
 * callbacks finish the two door states. Entities added through AddEntityToBuffer wait in a buffer
 * until AddEntitiesFromBuffer merges them between passes over Entities. MoveFree and MoveToWall
 * keep moving entities out of solid ones, and match statistics gathered in BattleDataAggregate are
 * sent when the screen is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlatRedBall.Math.Geometry;
using Killerdata.Domain.Constants;
using Killerdata.Domain.Entities;
using K2K_PrinoRo.Collision;
using K2K_PrinoRo.Controllers;
using K2K_PrinoRo.Displays;
using K2K_PrinoRo.Entities;
using K2K_PrinoRo.Gui;
using K2K_PrinoRo.GameModes;
using K2K_PrinoRo.Levels;
using K2K_PrinoRo.Lighting;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Entities.World;
using K2K_PrinoRo.Weaponry;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using FlatRedBall.Math;

namespace K2K_PrinoRo.Screens
{
	public class ScrGame : Kill2KillScreen
	{
		#region state enum

		public enum GameStates { Initializing, OpeningDoors, Running, GameOver, ClosingDoors }

		#endregion

		#region static members

		/// <summary>
		/// Static, so it survives into the next ScrGame instance. It is set just before a restart
		/// and is read and then cleared in the constructor.
		/// </summary>
		private static bool gameWasRestarted;

		#endregion

		#region asoziales Zeug

		/// <summary>
		/// Filled by AddEntityToBuffer and emptied by AddEntitiesFromBuffer, which moves its
		/// entries into Entities, Actors and PlayersCharacters.
		/// </summary>
		private List<Entity> newEntitiesBuffer;

		#endregion

		public float AverageScore
		{
			get
			{
				// The sum is cast to float before dividing by the count. An empty ScoreTable gives
				// 0/0, which is NaN.
				return (float)ScoreTable.Sum(p => p.Points) / ScoreTable.Count;
			}
		}

		public float TimeLeft
		{
			get
			{
				// Clamped so it never goes below zero: a limit of 300 with 310 seconds played
				// gives 0.
				return Math.Max(GameMode.TimeLimit - TimePlaying, 0);
			}
		}

		public IGameMode GameMode { get; private set; }

		public LevelBuilder LevelBuilder { get; private set; }

		public GameStates State { get; private set; }

		public List<Entity> Entities { get; private set; }

		public List<IActor> Actors { get; private set; }

		public List<PlayerCharacter> PlayersCharacters { get; private set; }

		/// <summary>
		/// Rebuilt every Running frame from PlayersCharacters, ordered by most kills, then fewest
		/// deaths, then lowest player number.
		/// </summary>
		public List<PlayerCharacter> ScoreTable { get; private set; }

		public float TimePlaying { get; private set; }

		private Clock clock;
		private ElevatorDoors elevatorDoors;
		public LightEngine LightEngine { get; private set; }

		public BattleDataAggregate BattleDataAggregate { get; private set; }

		#region manager reference properties

		public WorldController WorldController { get; private set; }

		public GameInformer GameInformer { get; private set; }

		#endregion

		private bool showGameModeInfo;

		public ScrGame() : base("GameScreenContentManager", FlatRedBallServices.Game as Kill2KillGame)
		{
			// Only these two modes assign GameMode; any other enum value leaves it null.
			switch (this.Kill2KillGame.LastChosenGameMode)
			{
				case GameModesEnum.DeathMatch:
					GameMode = new DeathMatch(this);
					break;
				case GameModesEnum.MonsterKill:
					GameMode = new MonsterKill(this);
					break;
			}

			this.Entities = new List<Entity>();
			Actors = new List<IActor>();
			PlayersCharacters = new List<PlayerCharacter>();
			ScoreTable = new List<PlayerCharacter>();

			newEntitiesBuffer = new List<Entity>();

			State = GameStates.Initializing;

			// The info window is shown only on a fresh start, not after a restart. The static flag
			// is cleared at once so the next non-restart game shows it again.
			showGameModeInfo = (!gameWasRestarted);
			gameWasRestarted = false;

		    BattleDataAggregate = new BattleDataAggregate()
		    {
                InstallGuid =  Info.userSettings.InstallGUID,
                GameMode = this.Kill2KillGame.LastChosenGameMode.ToString(),
                Finished = false,
                Version = Info.Version,
                Kills = new List<Killerdata.Domain.Entities.Kill>()
            };
		}

		public override void Initialize(bool addToManagers)
		{
			base.Initialize(addToManagers);

			LightEngine = new LightEngine(SpriteManager.Camera, Color.White * 0.25f);
			LightEngine.Z = 19.0f;
			FlatRedBall.SpriteManager.AddDrawableBatch(LightEngine);

			LevelBuilder = new LevelBuilder(this, new Level3());
			LevelBuilder.BuildLevel();

			// Merges entities queued while the level was built, before the game mode and
			// controllers are set up.
			AddEntitiesFromBuffer();

			clock = new Clock(this, 0, 300);
			elevatorDoors = new ElevatorDoors(false, 24);

			// Null entries are empty player slots and are not counted.
			int playerCount = 0;
			foreach (var player in Kill2KillGame.Players)
				if (player != null)
					playerCount += 1;

			WorldController = new WorldController(this, GameMode);

			GameMode.Initialize(playerCount);

			State = GameStates.Initializing;
			TimeManager.TimeFactor = 1;

            BattleDataAggregate.LevelNr = LevelBuilder.Level.LevelNr;
            BattleDataAggregate.PlayerCount = playerCount;
            GameMode.GetHighscoreAggregate();

			GameInformer = new GameInformer(this);

			// Activity leaves Initializing only when the GUI manager has no windows, so the doors
			// stay shut until this window is closed.
			if (showGameModeInfo)
			{
				Kill2KillGame.GuiManager.AddWindow(GameMode.GetGameModeInfoWindow());
				showGameModeInfo = false;
			}
		}

		public override void Destroy()
		{
			LevelBuilder.Destroy();
			Entities.ForEach(o => o.Destroy(true));
			Entities.Clear();

			clock.Destroy();
			elevatorDoors.Destroy();
			GameInformer.Destroy();
			WorldController.Destroy();

			FlatRedBall.SpriteManager.RemoveDrawableBatch(LightEngine);
			LightEngine.Destroy();

			// Removes every camera except index 0. It counts down so each removal does not shift
			// the indices still to be visited.
			for (int i = SpriteManager.Cameras.Count - 1; i > 0; i--)
				SpriteManager.Cameras.RemoveAt(i);

			FlatRedBall.SpriteManager.RemoveAllParticleSprites();

            bool wantStatistics = true;
            if (wantStatistics)
            {
                // Milliseconds, rounded: 12.3456 s becomes 12345.6 and then 12346.
                this.BattleDataAggregate.Duration = (int)Math.Round(this.TimePlaying * 1000.0f);
                CommunicationHelper.SendBattleDataToApi(this.BattleDataAggregate);
            }

			base.Destroy();
		}

		public override void Activity(bool firstTimeCalled)
		{
			base.Activity(firstTimeCalled);

			#region initializing...

			// ElevatorDoorsOpened runs when the doors finish opening and switches the state to
			// Running.
			if (State == GameStates.Initializing && (!Kill2KillGame.GuiManager.HasWindows))
			{
				elevatorDoors.OpenDoors(true, ElevatorDoorsOpened);
				State = GameStates.OpeningDoors;
			}

			#endregion

			#region opening or closing

			// Door updates and the Running branch exclude each other, but the pause check at the
			// end runs in every state.
			if (State == GameStates.OpeningDoors || State == GameStates.ClosingDoors)
			{
				elevatorDoors.Update();
			}

			#endregion

			#region running...

			else if (State == GameStates.Running)
			{
                #region update scoretable

                // A new list is assigned each frame, so a reference kept to the old ScoreTable
                // does not see later changes.
                ScoreTable = PlayersCharacters
				    .OrderByDescending(p => p.Kills)
				    .ThenBy(p => p.Deaths)
				    .ThenBy(p => p.Player.PlayerNumber)
				    .ToList();

                #endregion

				// Counts only Running frames, so time spent opening the doors is not included.
				TimePlaying += TimeManager.SecondDifference;
				if (GameMode.GameEnded)
				{
					// The return skips the rest of this frame, including the pause check.
					EndGame();
					return;
				}
				else
				{
					#region checking and handling collsiions
					foreach (Entity entity in Entities)
						CheckAndHandleCollision(entity);

					// Entities spawned by collision handlers are merged here, so they are updated
					// in the same frame.
					AddEntitiesFromBuffer();
					#endregion

					#region Activity/ Destroy Entities

					#region Activity

					Entities.ForEach(o => o.Update());
					// Entities created during Update join before the destroy pass, so they are in
					// place for the next frame's collisions.
					AddEntitiesFromBuffer();

					#endregion

					#region Destroy

					// ToList takes a snapshot first, so changes that Destroy makes to Entities do
					// not alter which entities are visited.
					Entities.Where(o => o.DestroyMe).ToList().ForEach(o => o.Destroy(false));

					#endregion

					#endregion

					#region updating modules
					clock.Update();
					GameInformer.Update();
					WorldController.Update();
					#endregion
				}
			}

			#endregion

			#region pausing
			// Escape, or Start or Back on any gamepad, opens a pause menu in any state.
			if (InputManager.Keyboard.KeyPushed(Keys.Escape) || InputManager.Xbox360GamePads.Any(c => (c.ButtonPushed(Xbox360GamePad.Button.Start) || c.ButtonPushed(Xbox360GamePad.Button.Back))))
				Kill2KillGame.GuiManager.AddWindow(new PauseMenu(this));
			#endregion
		}

		#region Events
		private void ElevatorDoorsOpened()
		{
			// The weapon is picked once, so every joined player starts with the same weapon.
			Weapons weapon = WeaponManager.PickRandomWeapon(new Weapons[1]);

			foreach (var player in Kill2KillGame.Players)
				if (player != null)
					player.AddCharacterToGame(this, weapon);

			State = GameStates.Running;
		}

		private void ElevatorDoorsClosed_Restart()
		{
			// Set before the screen reloads, so the next constructor skips the game-mode info
			// window.
			gameWasRestarted = true;
			MoveToScreen(typeof(ScrGame).FullName);
		}

		private void ElevatorDoorsClosed_ToMenu()
		{
			Kill2KillGame.GoToMainMenu();
		}

		#endregion

		public void CheckAndHandleCollision(Entity e1)
		{
			// Only non-solid, enabled collidables test themselves against others. Solid entities
			// are hit only as e2.
			if (!(e1 is ICollidable))
				return;

			var collidable = ((ICollidable)e1);
			if (collidable.IsSolid || !collidable.IsCollisionEnabled)
				return;

			foreach (Entity e2 in Entities)
			{
				// A pair of moving entities can be reported twice, once from each side. IsSolid is
				// not checked on e2, so walls are reported too.
				if (e2 is ICollidable && !e1.Equals(e2))
				{
					var c2 = (ICollidable)e2;

					if (c2.IsCollisionEnabled && collidable.CollisionShape.CollideAgainst(c2.CollisionShape))
						collidable.OnCollision(c2);
				}
			}

		}

		public bool CollisionWithSolid(ICollisionShape shape)
		{
			foreach (Entity e in Entities)
			{
				if (e is ICollidable)
				{
					var collidable = (ICollidable)e;

					// Matching the shape by reference keeps an entity from colliding with itself.
					if (collidable.IsSolid && !ReferenceEquals(collidable.CollisionShape, shape) && shape.CollideAgainst(collidable.CollisionShape))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Treats the current position as the result of this frame's move and rebuilds the start as
		/// position minus velocity times frame time. Each axis is then tested alone, and MoveToWall
		/// advances the entity from a partly reset position until it meets a wall. Returns true
		/// when MoveToWall stopped it at a solid.
		/// </summary>
		public bool MoveFree(ICollidable c)
		{
			if (!(c is Entity))
				return false;

			var e = (Entity)c;

			float x0 = e.X, y0 = e.Y;
			float xTemp = e.X - e.XVelocity * TimeManager.SecondDifference,
				  yTemp = e.Y - e.YVelocity * TimeManager.SecondDifference;

			#region X-Bewegung (kann funktionieren, Y-Bewegung kann funktionieren, aber zusammen koennen sie kollidieren

			bool xFreePossible;

			// X test: keep the new X and put Y back to its start. Zero X velocity counts as free
			// without testing.
			if (e.XVelocity == 0)
				xFreePossible = true;
			else
			{
				e.Y = yTemp;

				c.ForceShapeUpdate();

				xFreePossible = !CollisionWithSolid(c.CollisionShape);
			}

			#endregion

			#region Y-Bewegung (kann funktionieren, X-Bewegung kann funktionieren, aber zusammen koennen sie kollidieren)

			// Y test: put X back to its start and keep the new Y.
			e.X = xTemp;
			e.Y = y0;

			c.ForceShapeUpdate();

			var yFreePossible = !CollisionWithSolid(c.CollisionShape);

			#endregion

			// Both axes are free on their own, but together they may collide, so the walk starts
			// from the old position along the full velocity.
			if (xFreePossible && yFreePossible)
			{
				#region X-Bewegung interpoliert an der Wand entlang

				e.X = xTemp;
				e.Y = yTemp;

				c.ForceShapeUpdate();

				return MoveToWall(e, e.XVelocity, e.YVelocity);

				#endregion
			}

			// Only X is free: X keeps its new value and the entity walks along Y alone.
			if (xFreePossible)
			{
				#region Entlang der Wand bewegen

				e.X = x0;
				e.Y = yTemp;

				c.ForceShapeUpdate();

				return MoveToWall(e, 0, e.YVelocity);

				#endregion
			}

			// Only Y is free: Y keeps its new value and the entity walks along X alone.
			if (yFreePossible)
			{
				#region Entlang der Wand bewegen

				e.X = xTemp;
				e.Y = y0;

				c.ForceShapeUpdate();

				return MoveToWall(e, e.XVelocity, 0);

				#endregion
			}

            // Neither axis is free: from the old position, walk along X and then along Y,
            // reporting only the Y result.
            if (!xFreePossible && !yFreePossible)
            {
                #region Mit dem Zug bewegen
                e.X = xTemp;
                e.Y = yTemp;
                c.ForceShapeUpdate();

                MoveToWall(e, e.XVelocity, 0);
                return MoveToWall(e, 0, e.YVelocity);
                #endregion
            }

			return false;
		}

		/// <summary>
		/// Scores each of four block sides and returns Vector2.UnitX turned by the winning side's
		/// index in quarter turns. Side 0 needs negative X velocity and an open cell at GridX+1.
		/// Side 2 needs positive X velocity and GridX-1 open. Side 1 needs negative Y velocity and
		/// GridY-1 open. Side 3 needs positive Y velocity and GridY+1 open. Neighbour indices are
		/// clamped to 0–40 and 0–22.
		/// </summary>
		public Vector2 DetermineCollisionSide(Wall wall, Vector3 pos, Vector3 velocity)
		{
			float xStart = wall.X;
			float yStart = wall.Y;

			// Signs of the velocity as -1, 0 or 1: X = -3.5 gives -1.
			int velX = (int)(velocity.X / (velocity.X != 0 ? Math.Abs(velocity.X) : 1));
			int velY = (int)(velocity.Y / (velocity.Y != 0 ? Math.Abs(velocity.Y) : 1));

			float[] distanceAlongBlockSide = new float[4];

			for (int i = 0; i < 4; i++)
			{
				distanceAlongBlockSide[i] = -1;
				if (i == 0 || i == 2)
				{
					int dirfactor = (i == 0) ? (1) : (-1);
					if (velX != 0 && (dirfactor * (velX / Math.Abs(velX))) <= 0 && !LevelBuilder.IsSolidAtLocation((int)MathHelper.Clamp(wall.GridX + dirfactor, 0, 40), wall.GridY))
					{
						distanceAlongBlockSide[i] = Math.Abs(pos.X - xStart);
					}
				}
				else
				{
					int dirfactor = (i == 1) ? (1) : (-1);
					if (velY != 0 && (dirfactor * (velY / Math.Abs(velY))) <= 0 && !LevelBuilder.IsSolidAtLocation(wall.GridX, (int)MathHelper.Clamp(wall.GridY + dirfactor * (-1), 0, 22)))
					{
						distanceAlongBlockSide[i] = Math.Abs(pos.Y - yStart);
					}
				}
			}

			// The greatest distance wins and ties keep the lower index. If no side qualifies, all
			// stay -1 and side 0 is returned.
			float maxDistance = -1;
			int rotations = 0;

			for (int i = 0; i < 4; i++)
			{
				if (distanceAlongBlockSide[i] > maxDistance)
				{
					maxDistance = distanceAlongBlockSide[i];
					rotations = i;
				}
			}

			return Helper.RotateVector2(Vector2.UnitX, rotations * (float)Math.PI / 2);
		}

		public void AddEntityToBuffer(Entity entity)
		{
			newEntitiesBuffer.Add(entity);
		}

		public void RemoveEntity(Entity entity)
		{
			// Removal updates the lists at once, while additions wait in the buffer.
			Entities.Remove(entity);

			if (entity is IActor && Actors.Contains((IActor)entity))
				Actors.Remove((IActor)entity);

			if (PlayersCharacters.Contains(entity))
			{
				PlayersCharacters.Remove((PlayerCharacter)entity);
				UpdateSplitScreenFormation();
			}
		}

		public void Restart()
		{
			// The state changes now; the callback reloads ScrGame or goes to the menu once the
			// doors have closed.
			elevatorDoors.CloseDoors(true, ElevatorDoorsClosed_Restart);
			State = GameStates.ClosingDoors;
		}

		public void BackToMainMenu()
		{
			elevatorDoors.CloseDoors(true, ElevatorDoorsClosed_ToMenu);
			State = GameStates.ClosingDoors;
		}

		private void EndGame()
		{
			//Highscore auslesen/ setzen
			Highscore highscore = GameMode.GetCurrentHighscore();
			// A null highscore skips both caching and the battle-data entry, and the game-over
			// window then gets null.
			if(highscore != null)
			{
                this.Kill2KillGame.SaveEntryIntoCachedHighscores(GameModesEnum.MonsterKill, highscore);

				this.BattleDataAggregate.Highscore = highscore;
			}

			//Spiel anhalten
			Kill2KillGame.GuiManager.AddWindow(new GameOverMenu(this, GameMode.GetGameEndContent(highscore)));

			//State haendeln
			State = GameStates.GameOver;
			
			// Finished stays false when a match is left or restarted before game over.
			this.BattleDataAggregate.Finished = true;
		}

		/// <summary>
		/// Adds to Entities, so it must not run while Entities is being enumerated. The
		/// split-screen update runs once for each player character added.
		/// </summary>
		private void AddEntitiesFromBuffer()
		{
			foreach (var entity in newEntitiesBuffer)
			{
				Entities.Add(entity);

				if (entity is IActor)
					Actors.Add((IActor)entity);

				if (entity is PlayerCharacter)
				{
					PlayersCharacters.Add((PlayerCharacter)entity);
					UpdateSplitScreenFormation();
				}
			}

			newEntitiesBuffer.Clear();
		}

		/// <summary>
		/// Advances in steps of Info.MoveToWallStep along the velocity direction until touching a
		/// solid, then backs off one step. Velocity (300, 0) over 0.02 s is 6 units; with a step of
		/// 2 that gives steps of (2, 0) and at most 3 cycles. Zero speed sets v to 0.1 only to
		/// avoid dividing by zero, and the zero steps then return false.
		/// </summary>
		private bool MoveToWall(Entity e, float xSpeed, float ySpeed)
		{
			if (!(e is ICollidable))
				return false;

			var c = (ICollidable)e;

			xSpeed *= TimeManager.SecondDifference;
			ySpeed *= TimeManager.SecondDifference;

			float v = (float)Math.Sqrt(Math.Pow(xSpeed, 2) + Math.Pow(ySpeed, 2));
			if (v == 0)
				v = 0.1f;

			float speedStepX = xSpeed / v * Info.MoveToWallStep;
			float speedStepY = ySpeed / v * Info.MoveToWallStep;

			if (speedStepX == 0 && speedStepY == 0)
				return false;

			int maxCycles = (int)Math.Ceiling(v / Info.MoveToWallStep);

			int cycles = 0;
			// If the shape already overlaps a solid, the loop never runs, so the entity moves back
			// one step and true is returned.
			while (!CollisionWithSolid(c.CollisionShape))
			{
				cycles += 1;
				// The loop takes at most maxCycles steps. Returning false here leaves the entity
				// at the end of its travel.
				if (cycles > maxCycles)
					return false;

				e.X += speedStepX;
				e.Y += speedStepY;

				c.ForceShapeUpdate();
			}

			e.X -= speedStepX;
			e.Y -= speedStepY;

			c.ForceShapeUpdate();

			return true;
		}

		#region overrides

		protected override void PlayerJoined(Player player)
		{
			// A late joiner gets a new random pick, which need not match the weapon given at the
			// start.
			player.AddCharacterToGame(this, WeaponManager.PickRandomWeapon(new Weapons[1]));
		}

		protected override void PlayerLeft(Player player)
		{
			player.RemoveCharacterFromGame(this);
		}

		#endregion

		#region methods that i just can't put anywhere else

		private void UpdateSplitScreenFormation()
		{
		}

		#endregion
	}
}
